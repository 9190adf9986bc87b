/*
 * Handles the UI side of quarantining scan detections. PerformQuarantine runs button-state,
 * restart and warning calls on the UI thread through Invoke, removes the finished detection's row
 * through CompleteSDOToList, then advances the shared
 * QuarantiningCountRemoved/QuarantiningCountTotal progress. CompleteSDOToList and
 * ReComplete_SDO_To_List find rows by item key, which is the detection id, and remove them on the
 * UI thread; only the first also records the id in ScanResultsPendingRemoval. ContainsSDO queries
 * the list the same way. The event handlers select the clicked row and show the View menu item
 * only for file and registry detections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using AlraVia.GUI.BaseControls;

using Reason.rsEngine;
using static Reason.rsEngine.ScanManager;

using System.Linq;

namespace AlraVia.Features
{
	internal partial class ctlFeature_Scan_Results : UserControl
	{	
		/// <summary>
		/// Handles one detection. A non-empty request selects the restart path and an empty one
		/// selects the warning path, so request must not be null because its Length is read. Every
		/// Program and WarningManager call goes through this.Invoke, so it runs on the control's UI
		/// thread and blocks until it finishes.
		/// </summary>
		private void PerformQuarantine( ScanDetectionObject sdo, string request, bool performMove, bool bForceSafeMode)
		{
		    try
		    {
		        MethodInvoker mi;
		        
		        // A null sdo does nothing at all, not even a progress update.
		        if( sdo != null)
		        {
    		        // Safe mode takes priority over performMove. Each button call is skipped while
    		        // WarredInFeatures reports true for this control.
    		        if( bForceSafeMode == true)
    		        {
                        if( Program.WarredInFeatures( this) == false)
    		            {
                            mi = delegate()
    						{
    						    Program.SetSafeModeBtnToPress();
    						};
    						
    						this.Invoke( mi, null);
    		            }
    		        }
                    else if( performMove == true && Program.WarredInFeatures( this) == false)
    	            {
    	                mi = delegate()
    					{
    					    Program.SetDisinfectBtnToPress();
    					};

    					this.Invoke( mi, null);
    	            }
		        
		            if( (request.Length > 0) && (sdo != null))
		            {
                        // The restart is requested only when sdo.RebootRequired is false and
                        // WarredInFeatures is false. Otherwise the row is completed with safe mode
                        // passed as false.
                        bool bRequestReboot = false;
                        if( sdo != null)
                        {
                            if( sdo.RebootRequired == false)
                            {
                                bRequestReboot = true;
                            }
                        }

                        if( bRequestReboot == true && Program.WarredInFeatures( this) == false)
		                {
		                    mi = delegate()
		                    {
                                Program.SetRequestRestart();
		                    };
						
		                    this.Invoke( mi, null);
		                }
		                else
		                {
                            CompleteSDOToList( sdo.id, false);
		                }
                        // The main UI is refreshed after either outcome of the restart path.
                        mi = delegate()
                        {
                            Program.ofrmMain.Task_UpdateMainUI();
                        };
                        this.Invoke( mi, null);
		            }
		            else
		            {
		                try
		                {
		                    // Mirrors the restart path: the warning shows under the same
		                    // RebootRequired and WarredInFeatures tests, and otherwise the row is
		                    // completed with bForceSafeMode passed on. Errors here are logged and
		                    // progress still advances.
		                    bool bShowWarning = false;
		                    if( sdo != null)
		                    {
		                        if( sdo.RebootRequired == false)
		                        {
		                            bShowWarning = true;
		                        }
		                    }

		                    if( bShowWarning == true && Program.WarredInFeatures( this) == false)
		                    {
		                        mi = delegate()
		                        {
		                            WarningManager.ShowScanResultsMarkedForQuarantine();
		                        };
		                
		                        this.Invoke( mi, null);
		                    }
		                    else
		                    {
                                CompleteSDOToList( sdo.id, bForceSafeMode);
		                    }
		                }
		                catch( Exception rtne)
                        {
                            RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "Bytefence.Features.ctl_feature_scan_results", "PerformQuarantine", "", rtne);
		                }
		            }
		            
		            // Counts this detection, then clamps the count to 1..total. With total 3, a
		            // count of 0 becomes 1, and a count of 3 becomes 4 and then falls back to 3.
		            // With total 0 the count goes to 1 and then back to 0.
		            QuarantiningCountRemoved++;
		            QuarantiningCountRemoved = Math.Max( 1, QuarantiningCountRemoved);
		            
		            if( QuarantiningCountRemoved > QuarantiningCountTotal)
		            {
		                QuarantiningCountRemoved = QuarantiningCountTotal;
		            }
		            
		            progressbar.SetProgressBarData( Program.ofrmMain, "", QuarantiningCountTotal, QuarantiningCountRemoved);
                }
		    }
		    catch( InvalidOperationException)
		    {
		    }
		    catch( Exception ex)
            {
                // An InvalidOperationException, such as Invoke raises when the control has no
                // window handle, is ignored above. Any other error is logged here.
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "PerformQuarantine", "", ex);
            }
		}
		
		/// <summary>
		/// Removes the row whose key equals sID, first adding sID to ScanResultsPendingRemoval.
		/// Nothing happens when no row matches.
		/// </summary>
		internal void CompleteSDOToList( string sID, bool bForceSafeMode)
		{
		    try
		    {
		        // Passing false matches item keys among the items only, without searching their
		        // sub-items.
		        ListViewItem[] foundItems = listScanResults.Items.Find( sID, false);
		        if( foundItems != null && foundItems.Length > 0)
		        {
		            ListViewItem oListViewItem = foundItems.FirstOrDefault();
		            // The id is recorded before the UI removal, so it stays recorded even if that
		            // removal fails.
		            ScanResultsPendingRemoval.Add( sID);

		            if (oListViewItem != null)
		            {
		                MethodInvoker mi = delegate()
		                {
		                    oListViewItem.Remove();
		                };

		                // The removal runs on the list's UI thread, and this call waits for it to
		                // complete.
		                listScanResults.Invoke(mi, null);
		            }
		        }
            }
		    catch( Exception ex)
            {
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "CompleteSDOToList", "", ex);
            }
		}

        /// <summary>
        /// Reads ContainsKey on the UI thread. It returns true by default and also after any error,
        /// so a failure reads as the row still being displayed.
        /// </summary>
        internal bool ContainsSDO(string ID)
        {
            try
            {
                bool bDisplayed = true;

                MethodInvoker mi = delegate()
                {
                    bDisplayed = listScanResults.Items.ContainsKey(ID);
                };
                listScanResults.Invoke(mi, null);

                return bDisplayed;
            }
            catch (Exception ex)
            {
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "ContainsSDO", "", ex);
            }
            return true;
        }
		
		/// <summary>
		/// Works like CompleteSDOToList but does not record ScanResultsPendingRemoval. In safe mode
		/// it also calls HandleEmptyScanResults once GetScanResultCount reaches zero. Nothing
		/// happens when no row has key sID.
		/// </summary>
		internal void ReComplete_SDO_To_List(string sID, bool bForceSafeMode)
		{
		    try
		    {
		        ListViewItem[] foundItems = listScanResults.Items.Find( sID, false);
		        if( foundItems != null && foundItems.Length > 0)
		        {
		            ListViewItem oListViewItem = foundItems.FirstOrDefault();
		            if (oListViewItem != null)
		            {
		                MethodInvoker mi = delegate()
		                {
		                    listScanResults.Items.Remove(oListViewItem);
		                };

		                listScanResults.Invoke(mi, null);
		            }

		            if( bForceSafeMode == true && GetScanResultCount() == 0)
		            {
		                HandleEmptyScanResults();
		            }
		        }
            }
		    catch( Exception rtne)
            {
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "ReComplete_SDO_To_List", "", rtne);
		    }
		}

		void ListScanResultsMouseClickEvent(object sender, MouseEventArgs e)
		{
		    try
		    {
		        
		        // Hit-tests the click point, so clicks on empty space change nothing.
		        ListViewItem m_oListViewItem = (ListViewItem)listScanResults.GetItemAt(e.X, e.Y);
		        
		        if(m_oListViewItem != null) 
		        {
		            // Clearing first leaves the clicked row as the only selection, which the
		            // context menu opening handler requires.
		            listScanResults.SelectedItems.Clear();
		            m_oListViewItem.Selected = true;

		            if(e.Button == MouseButtons.Right && e.Clicks == 1) 
		            {
                        // Only a single right click opens the menu, placed at the click point in
                        // list coordinates.
                        menuScanResult.Show(listScanResults, e.Location);
		            }
		        }
		    }
		    catch( Exception rtne)
            {
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "listScanResults_MouseClick", "", rtne);
		    }
		}
		
		void DynListScanResultsContextMenuOpening(object sender, CancelEventArgs e)
        {
            try
            {
                // With zero or several selected rows, or a row without a detection Tag, menuView
                // keeps its previous visibility.
                if (listScanResults.SelectedItems != null && listScanResults.SelectedItems.Count == 1)
                {
                    ListViewItem oListViewItem = (ListViewItem)listScanResults.SelectedItems[0];
                    if (oListViewItem != null)
                    {
                        ScanDetectionObject SDO = (ScanDetectionObject)oListViewItem.Tag;

                        if (SDO != null)
                        {
                            // Only file and registry detections offer the View item.
                            switch (SDO.ObjectType)
                            {
                                case ScanDetectionObject.ObjectTypes.File:
                                case ScanDetectionObject.ObjectTypes.Registry:
                                    {
                                        menuView.Visible = true;
                                        break;
                                    }
                                default:
                                    {
                                        menuView.Visible = false;
                                        break;
                                    }
                            }
                        }
                    }
                }
		    }
		    catch( Exception rtne)
            {
                RooTrapper.ExceptionManager.RTExceptionLogger.ReportException(RooTrapper.ExceptionManager.RTExceptionLogger.ApplicationComponent.AlraViaProtectionCore, "ByteFence.Features.ctlFeature_Scan_Results", "dynListScanResultsContextMenu_Opening", "", rtne);
		    }
		}
		
	}
}
