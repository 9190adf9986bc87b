/*
 * Context menu strip that paints itself through a professional renderer driven by
 * ContextMenuColorTable and sets a default text color. Both constructors share the same setup, and
 * the private components container is disposed along with the strip.
 */
#pragma warning disable CS0169, CS0067, CS0414
namespace AlraVia.GUI.BaseControls
{
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public class ContextMenuStrip : System.Windows.Forms.ContextMenuStrip
	{
		private System.ComponentModel.IContainer components;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContextMenuStrip()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The strip is added to the given container.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ContextMenuStrip(IContainer container)
		{
			// A null container is skipped, so this behaves like the parameterless constructor.
			if (container != null) container.Add(this);
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.Renderer = new ToolStripProfessionalRenderer(new ContextMenuColorTable());
			this.ForeColor = ColorTable.ColorFaceOnWhiteDefault;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
