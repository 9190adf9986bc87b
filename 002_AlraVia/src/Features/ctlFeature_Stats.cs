using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlraVia.GUI;
using AlraVia.Managers;
using Reason.rsEngine;

namespace AlraVia.Features
{
    /// <summary>
    /// The stats screen: the scans the engine keeps in its results cache, newest first, each with
    /// its type, date, the files it scanned and its detections.
    /// </summary>
    internal class ctlFeature_Stats : UserControl
    {
        private readonly GUI.BaseControls.ListView listScans;

        internal ctlFeature_Stats()
        {
            BackColor = Color.White;
            Size = new Size(780, 459);
            listScans = new GUI.BaseControls.ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            listScans.Columns.Add(LanguageManager.GetString("Stats_ScanType", "Scan"), 200);
            listScans.Columns.Add(LanguageManager.GetString("Stats_ScanDate", "Date"), 220);
            listScans.Columns.Add(LanguageManager.GetString("Stats_FilesScanned", "Files scanned"), 160, HorizontalAlignment.Right);
            listScans.Columns.Add(LanguageManager.GetString("Stats_Detections", "Detections"), 160, HorizontalAlignment.Right);
            listScans.DrawSubItem += (sender, e) => e.DrawDefault = true;
            Controls.Add(listScans);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 56, Padding = new Padding(15, 0, 0, 0), TextAlign = ContentAlignment.MiddleLeft, Text = LanguageManager.GetString("Stats_LastScans", "Last scans") });
            Load += delegate { ShowScans(); };
        }

        public override void Refresh()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Refresh));
                return;
            }
            ShowScans();
            base.Refresh();
        }

        private void ShowScans()
        {
            listScans.BeginUpdate();
            listScans.Items.Clear();
            string folder = ScanManager.ScanResultsCache.CacheFolder;
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml").OrderByDescending(f => Path.GetFileName(f), StringComparer.Ordinal))
                {
                    ScanManager.ScanResults results = ScanManager.ScanResultsCache.Load(file, false);
                    if (results != null)
                        listScans.Items.Add(new ListViewItem(new[] { ScanTypeName(results.ScanType), results.ScanDate.ToString("g"), results.ScanCount.ToString("N0"), results.DetectionCount.ToString("N0") }));
                }
            }
            listScans.EndUpdate();
        }

        private static string ScanTypeName(ScanManager.ScanTypes scanType)
        {
            switch (scanType)
            {
                case ScanManager.ScanTypes.Quick:
                    return LanguageManager.GetString("QuickScan", "Quick scan");
                case ScanManager.ScanTypes.Full:
                    return LanguageManager.GetString("FullScan", "Full scan");
                case ScanManager.ScanTypes.Custom:
                    return LanguageManager.GetString("CustomScan", "Custom scan");
                default:
                    return scanType.ToString();
            }
        }
    }
}
