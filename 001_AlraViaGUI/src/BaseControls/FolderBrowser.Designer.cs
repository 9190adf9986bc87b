using System.Drawing;
using System.Windows.Forms;

namespace AlraVia.GUI.BaseControls
{
    using System.Diagnostics;
    
public partial class FolderBrowser
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TreeView treeView;
    
    #region ""
    
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.treeView = new System.Windows.Forms.TreeView();
        this.SuspendLayout();
        //
        //treeView
        //
        this.treeView.BackColor = System.Drawing.Color.White;
        this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeView.Location = new System.Drawing.Point(3, 8);
        this.treeView.Name = "treeView";
        this.treeView.Size = new System.Drawing.Size(371, 353);
        this.treeView.TabIndex = 0;
        //
        //FolderBrowser
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this.treeView);
        this.Name = "FolderBrowser";
        this.Padding = new System.Windows.Forms.Padding(3, 8, 0, 0);
        this.Size = new System.Drawing.Size(374, 361);
        this.ResumeLayout(false);

    }

    #endregion
}
}
