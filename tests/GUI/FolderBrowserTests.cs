using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlraVia.GUI.BaseControls;
using Xunit;

namespace AlraVia.Tests.GUI
{
    public class FolderBrowserTests
    {
        [Fact]
        public void TickingFoldersSelectsTheTopmostOfEachBranch()
        {
            string root = Path.Combine(Path.GetTempPath(), "fb" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "a", "deep"));
            Directory.CreateDirectory(Path.Combine(root, "a", "other"));
            Directory.CreateDirectory(Path.Combine(root, "b"));
            Directory.CreateDirectory(Path.Combine(root, "System Volume Information"));
            try
            {
                using (FolderBrowser browser = new FolderBrowser())
                {
                    browser.load(root);
                    TreeView tree = browser.Controls.OfType<TreeView>().Single();
                    TreeNode rootNode = tree.Nodes.Cast<TreeNode>().Single();
                    Assert.Equal(new[] { "a", "b" }, rootNode.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n).ToArray());

                    TreeNode a = rootNode.Nodes.Cast<TreeNode>().First(n => n.Text == "a");
                    a.Checked = true;
                    rootNode.Nodes.Cast<TreeNode>().First(n => n.Text == "b").Checked = true;
                    Assert.Equal(new[] { Path.Combine(root, "a"), Path.Combine(root, "b") }, browser.SelectedFolders.OrderBy(p => p).ToArray());

                    a.Expand();
                    a.Nodes[0].Checked = true;
                    Assert.Equal(2, browser.SelectedFolders.Count);

                    a.Checked = false;
                    Assert.Equal(new[] { Path.Combine(root, "b") }, browser.SelectedFolders.ToArray());

                    // Unticking one child of a ticked folder lists its ticked siblings instead.
                    a.Checked = true;
                    a.Nodes.Cast<TreeNode>().First(n => n.Text == "deep").Checked = false;
                    Assert.Equal(new[] { Path.Combine(root, "a", "other"), Path.Combine(root, "b") }, browser.SelectedFolders.OrderBy(p => p).ToArray());
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
