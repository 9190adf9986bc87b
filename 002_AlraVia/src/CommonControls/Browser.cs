/*
 * Builds the browser's layout: a header and owner-drawn checkbox list fill the top, while a footer
 * holds details text, a hidden loading bar and a remove button.
 */
using AlraVia.GUI;
using AlraVia.GUI.BaseControls;
using AlraVia.Managers;
using AlraVia.Properties;
using Reason.rsEngine;
using System;
using System.Drawing;
using System.Windows.Forms;
using Panel = AlraVia.GUI.BaseControls.Panel;
using Button = AlraVia.GUI.BaseControls.Button;
using PictureBox = AlraVia.GUI.BaseControls.PictureBox;
using ListView = AlraVia.GUI.BaseControls.ListView;
using Label = System.Windows.Forms.Label;

namespace AlraVia.CommonControls
{
    internal partial class Browser : UserControl
    {
        #region Designer

        /// <summary>
        /// Layout stays suspended until every child is placed; OwnerDraw means the DrawItem and
        /// DrawSubItem handlers must paint the list rows.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblHeader = new Label();
            panelFooter = new Panel();
            lblCheckedDetails = new Label();
            pictLoading = new PictureBox();
            cmdRemove = new Button();
            imageListView = new ImageList(components);
            panel1 = new Panel();
            panelList = new Panel();
            listViewItems = new ListView();
            panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictLoading)).BeginInit();
            panel1.SuspendLayout();
            panelList.SuspendLayout();
            SuspendLayout();
            //lblHeader
            lblHeader.Font = Resources.HeaderFont;
            lblHeader.Image = Resources.HeaderIcon;
            lblHeader.ImageAlign = ContentAlignment.MiddleLeft;
            lblHeader.Location = new Point(17, 31);
            lblHeader.Name = "lblSection";
            lblHeader.Size = new Size(478, 32);
            lblHeader.TabIndex = 7;
            lblHeader.Text = "Found Components";
            //panelFooter
            panelFooter.BackColor = ColorTranslator.FromHtml("#F2F4F3");
            panelFooter.Controls.Add(pictLoading);
            panelFooter.Controls.Add(cmdRemove);
            panelFooter.Controls.Add(lblCheckedDetails);
            panelFooter.Dock = DockStyle.Bottom;
            panelFooter.Location = new Point(0, 374);
            panelFooter.Name = "panelFooter";
            panelFooter.Size = new Size(608, 84);
            panelFooter.TabIndex = 18;
            //lblCheckedDetails
            lblCheckedDetails.AutoSize = true;
            lblCheckedDetails.BackColor = Color.Transparent;
            lblCheckedDetails.ForeColor = Color.FromArgb(187, 187, 187);
            lblCheckedDetails.Location = new Point(20, 35);
            lblCheckedDetails.Name = "lblCheckedDetails";
            lblCheckedDetails.Size = new Size(239, 13);
            lblCheckedDetails.TabIndex = 13;
            lblCheckedDetails.Text = "Scan result details";
            //pictLoading
            pictLoading.Anchor = AnchorStyles.Top;
            pictLoading.BackgroundImage = Resources.BlueLoader;
            pictLoading.Location = new Point(21, 35);
            pictLoading.Name = "pictLoading";
            pictLoading.Size = new Size(354, 10);
            pictLoading.TabIndex = 12;
            pictLoading.TabStop = false;
            pictLoading.Visible = false;
            pictLoading.Paint += new PaintEventHandler(pictLoading_Paint);
            //cmdRemove
            cmdRemove.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
            cmdRemove.BackColor = Color.FromArgb(2, 204, 131);
            cmdRemove.ForeColor = Color.White;
            cmdRemove.Location = new Point(426, 23);
            cmdRemove.Name = "cmdRemove";
            cmdRemove.Size = new Size(160, 34);
            cmdRemove.TabIndex = 4;
            cmdRemove.Text = "Remove Selected";
            cmdRemove.Click += new EventHandler(cmdRemove_Click);
            //panel1
            panel1.Controls.Add(panelList);
            panel1.Controls.Add(lblHeader);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(608, 374);
            panel1.TabIndex = 19;
            //panelList
            panelList.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            panelList.Controls.Add(listViewItems);
            panelList.Location = new Point(22, 79);
            panelList.Name = "panelList";
            panelList.Padding = new Padding(1);
            panelList.Size = new Size(564, 270);
            panelList.TabIndex = 11;
            //listViewItems
            listViewItems.BackColor = Color.FromArgb(229, 229, 229);
            listViewItems.BorderStyle = BorderStyle.None;
            listViewItems.CheckBoxes = true;
            listViewItems.ColumnFill = -1;
            listViewItems.Dock = DockStyle.Fill;
            listViewItems.ForeColor = Color.FromArgb(40, 48, 46);
            listViewItems.FullRowSelect = true;
            listViewItems.HeaderStyle = ColumnHeaderStyle.None;
            listViewItems.DrawItem += new DrawListViewItemEventHandler(listViewItems_DrawItem);
            listViewItems.MouseDown += new MouseEventHandler(listViewItems_MouseDown);
            listViewItems.MultiSelect = false;
            listViewItems.Name = "listViewItems";
            listViewItems.OwnerDraw = true;
            listViewItems.ShowGroups = false;
            listViewItems.ShowItemToolTips = true;
            listViewItems.Size = new Size(562, 268);
            listViewItems.SmallImageList = imageListView;
            listViewItems.TabIndex = 0;
            listViewItems.UseCompatibleStateImageBehavior = false;
            listViewItems.View = View.Details;
            listViewItems.DrawSubItem += new DrawListViewSubItemEventHandler(listViewItems_DrawSubItem);
            listViewItems.Location = new Point(1, 1);
            //imageListView
            imageListView.ColorDepth = ColorDepth.Depth8Bit;
            imageListView.ImageSize = new Size(16, 24);
            imageListView.TransparentColor = Color.Transparent;
            //Browser
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(panel1);
            Controls.Add(panelFooter);
            Name = "Browser";
            Size = new Size(608, 458);
            Load += new EventHandler(Browser_Load);
            panelFooter.ResumeLayout(false);
            panelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictLoading)).EndInit();
            panel1.ResumeLayout(false);
            panelList.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
