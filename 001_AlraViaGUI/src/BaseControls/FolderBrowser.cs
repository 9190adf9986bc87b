/*
 * Shows a folder tree in a user control and keeps a list of the folders the user ticks. load fills
 * the tree either from one existing folder or with one node per drive, and it reads MultiSelect at
 * that moment to decide whether checkboxes appear. Children are filled lazily: a "~" placeholder
 * child makes a node expandable, and BeforeExpand replaces it with real subfolders through
 * loadSubFolders. AfterCheck keeps selectedfolders in step, holding the topmost ticked paths. The
 * IgnoreCheck flag lets that handler untick ancestors without re-entering its own logic.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;

namespace AlraVia.GUI.BaseControls
{
   public partial class FolderBrowser : UserControl
    {

       /// <summary>
       /// MultiSelect is copied to treeView.CheckBoxes only inside load, so set it before calling
       /// load.
       /// </summary>
       private bool multiselect = true;
       public bool MultiSelect
       {
           [MethodImpl(MethodImplOptions.NoInlining)]
           get { return this.multiselect; }
           [MethodImpl(MethodImplOptions.NoInlining)]
           set { this.multiselect = value; }
       }

       List<string> selectedfolders;
       /// <summary>
       /// Returns the live list rather than a copy, so callers see later ticks and unticks. Entries
       /// are full paths taken from node Tags.
       /// </summary>
       public List<string> SelectedFolders
       {
           [MethodImpl(MethodImplOptions.NoInlining)]
           get { return this.selectedfolders; }
       }

       [MethodImpl(MethodImplOptions.NoInlining)]
       public FolderBrowser()
        {
            
            // Any exception here is caught and ignored, so the handlers and the list exist only if
            // InitializeComponent returns normally.
            try
            {
                InitializeComponent();
                // AfterCheck maintains SelectedFolders, and BeforeExpand loads a node's subfolders
                // just before it opens.
                this.treeView.AfterCheck += this.treeView_AfterCheck;
                this.treeView.BeforeExpand += this.treeView_BeforeExpand;
                this.selectedfolders = new List<string>();
            }
            catch (Exception exception)
            {
            }
            

        }

       [MethodImpl(MethodImplOptions.NoInlining)]
       protected override void Dispose(bool disposing)
       {
          
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                    // The handlers are detached only on an explicit dispose, matching the
                    // subscriptions made in the constructor.
                    this.treeView.AfterCheck -= this.treeView_AfterCheck;
                    this.treeView.BeforeExpand -= this.treeView_BeforeExpand;
                }
               
            }
            catch (Exception exception)
            {
               
            }
            finally
            {
                // Runs in finally so the base control is disposed even if the cleanup above
                // throws.
                base.Dispose(disposing);
            }
        
        }

       /// <summary>
       /// Adds nodes without clearing earlier ones, so each call grows the tree. rootFolder must
       /// not be null, because its Length is read first. A non-empty path that does not exist adds
       /// nothing.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
       public void load(string rootFolder)
        {
            DriveInfo[] drives;
            int j;
            DriveInfo drive;
            TreeNode parentnode;
            TreeNode subnode;
            DirectoryInfo directoryInfo;
            TreeNode rootnode;
            this.treeView.CheckBoxes = this.MultiSelect;
            if (rootFolder.Length > 0)
            {
                directoryInfo = new DirectoryInfo(rootFolder);
                if (directoryInfo.Exists)
                {
                    rootnode = new TreeNode(directoryInfo.Name);
                    rootnode.Tag = directoryInfo.FullName;
                    this.treeView.Nodes.Add(rootnode);
                    // The root's children are loaded at once so it can be expanded right away. A
                    // later BeforeExpand reloads the root, but existing names are skipped.
                    this.loadSubFolders(rootnode);
                    if (rootnode.Nodes.Count > 0)
                    {
                        rootnode.Expand();
                    }
                }
            }
            else
            {
                drives = DriveInfo.GetDrives();
                for (j = 0; j < drives.Length; j++)
                {
                    drive = drives[j];
                    // A drive whose VolumeLabel throws, such as one that is not ready, is skipped
                    // and gets no node.
                    try
                    {
                        if (drive.VolumeLabel.Length > 0)
                        {
                            // For drive "C:\" with label "System", the text is "System (C:)" while
                            // Tag keeps "C:\" for directory access.
                            parentnode = new TreeNode(drive.VolumeLabel + " (" + ((drive.Name).Replace("\\", "")) + ")");
                        }
                        else
                        {
                            parentnode = new TreeNode((drive.Name).Replace("\\", ""));
                        }
                        parentnode.Tag = drive.Name;
                        // The "~" placeholder gives the drive an expand glyph without reading its
                        // folders. loadSubFolders removes it on the first expand.
                        subnode = new TreeNode();
                        subnode.Text = "~";
                        subnode.Tag = "~";
                        parentnode.Nodes.Add(subnode);
                        this.treeView.Nodes.Add(parentnode);
                    }
                    catch (Exception exception)
                    {
                        
                    }
                }
            }
        }

       /// <summary>
       /// Drops the "~" placeholder and collects the names of real children already present. It
       /// then adds one node per subfolder not yet shown and not hidden. Read errors at any level
       /// are caught, leaving whatever nodes were added so far.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
       private void loadSubFolders(TreeNode parentNode)
       {
           
           try
           {
               List<string> list;
               DirectoryInfo[] directories;
               int num2;
               DirectoryInfo info;
               TreeNode node;
               TreeNode node2;
               list = new List<string>();
               if (parentNode.Nodes != null && parentNode.Nodes.Count > 0)
               {
                   for (int i = 0; i < parentNode.Nodes.Count; i++)
                   {
                       if (parentNode.Nodes[i].Tag.ToString() == "~")
                       {
                           parentNode.Nodes[i].Remove();
                       }
                       else
                       {
                           list.Add((parentNode.Nodes[i].Text));
                       }
                   }
               }
               // parentNode's Tag holds the full path, set by load or by an earlier call here.
               info = new DirectoryInfo((parentNode.Tag.ToString()));
               if (info.Exists)
               {
                   try
                   {
                       directories = info.GetDirectories();
                       for (num2 = 0; num2 < directories.Length; num2++)
                       {
                           info = directories[num2];
                           // Skipping names that are already present lets repeated expands add
                           // only folders that are new.
                           if (list.Contains((info.Name)))
                           {
                               continue;
                           }
                           if (isFolderHidden((info.FullName)))
                           {
                               continue;
                           }
                           node = new TreeNode((info.Name));
                           node.Tag = (info.FullName);
                           // New children start ticked under a ticked parent, matching the
                           // downward cascade in AfterCheck.
                           if (parentNode.Checked)
                           {
                               node.Checked = true;
                           }
                           try
                           {
                               // The placeholder is added only when the folder has subfolders. If
                               // listing them throws, for example on access denied, the node is
                               // still added but has no expand glyph.
                               if (info.GetDirectories().Length > 0)
                               {
                                   node2 = new TreeNode();
                                   node2.Text = "~";
                                   node2.Tag = "~";
                                   node.Nodes.Add(node2);
                               }
                           }
                           catch (Exception exception)
                           {
                           }
                           parentNode.Nodes.Add(node);
                       }
                   }
                   catch (Exception exception)
                   {
                   }
               }
           }
           catch (Exception exception)
           {
               
           }

       }

       [MethodImpl(MethodImplOptions.NoInlining)]
       private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
       {
           // Runs on every expand, not only the first; the existing-name check in loadSubFolders
           // prevents duplicates.
           this.loadSubFolders(e.Node);
           
       }

       /// <summary>
       /// Ticking adds the node's path only when it has no ticked parent, and then ticks its
       /// children if expanded. Each child's Checked change raises this handler again, so the
       /// cascade goes down through expanded levels. Unticking removes the path, unticks expanded
       /// children and then clears ticked ancestors.
       /// </summary>
       [MethodImpl(MethodImplOptions.NoInlining)]
       private void treeView_AfterCheck(Object sender, TreeViewEventArgs e)
       {
           
           try
           {
               if (IgnoreCheck)
               {
                   return;
               }
               if (e.Node.Checked)
               {
                   if (!selectedfolders.Contains(e.Node.Tag.ToString()))
                   {
                       if (e.Node.Parent == null || !e.Node.Parent.Checked)
                       {
                           selectedfolders.Add(e.Node.Tag.ToString());
                       }
                       
                   }
                   if (e.Node.Nodes != null && e.Node.Nodes.Count > 0 && e.Node.IsExpanded)
                   {
                       foreach (TreeNode child in e.Node.Nodes)
                       {
                           child.Checked = true;
                       }
                   }

               }
               else
               {
                   if (selectedfolders.Contains(e.Node.Tag.ToString()))
                   {
                       selectedfolders.Remove(e.Node.Tag.ToString());
                   }
                   if (e.Node.Nodes != null && e.Node.Nodes.Count > 0 && e.Node.IsExpanded)
                   {
                       foreach (TreeNode child in e.Node.Nodes)
                       {
                           child.Checked = false;
                       }
                   }
                   // When a child is unticked, each ticked ancestor is unticked too. IgnoreCheck
                   // keeps the parent's own event from running, so its other children keep their
                   // ticks.
                   TreeNode current = e.Node;
                   // Example: A is ticked with children B and C ticked, so the list is [A].
                   // Unticking B unticks A silently, removes A and adds C, giving [C]. The loop
                   // keeps climbing while the next parent is ticked.
                   while (current.Parent != null && current.Parent.Checked)
                   {
                       IgnoreCheck = true;
                       current.Parent.Checked = false;
                       IgnoreCheck = false;
                       selectedfolders.Remove(current.Parent.Tag.ToString());
                       foreach (TreeNode sibling in current.Parent.Nodes)
                       {
                           if (sibling != current && sibling.Checked && !selectedfolders.Contains(sibling.Tag.ToString()))
                           {
                               selectedfolders.Add(sibling.Tag.ToString());
                           }
                       }
                       current = current.Parent;
                   }
                   
               }
           }
           catch (Exception exception)
           {
               
           }
           finally
           {
               // Resets the flag even if an exception left it set during the ancestor loop.
               IgnoreCheck = false;
           }
          


       }

       /// <summary>
       /// True only while the ancestor loop unticks a parent, so that parent's AfterCheck returns
       /// at once and its other children keep their ticks.
       /// </summary>
       private bool IgnoreCheck = false;

       [MethodImpl(MethodImplOptions.NoInlining)]
       private bool isFolderHidden(string path)
       {
           
          try
          {
              // Matches a lowercase substring anywhere in the full path, so that folder and every
              // path containing its name are hidden. Any exception falls through and returns
              // false.
              if (path.ToLower().Contains("system volume information"))
              {
                  return true;
              }
          }
          catch (Exception exception)
          {
               
          }
          return false;
       }
    }
}
