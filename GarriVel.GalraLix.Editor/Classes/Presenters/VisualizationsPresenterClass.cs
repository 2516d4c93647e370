/*
 * Drives the visualizations list shown in a VisualizationsControl and uses EditorManagement as the
 * store. InitData builds a VisualizationsTree from a copy of one model's visualizations and
 * selects the first entry. AddVisualization and DeleteVisualization then change both the store and
 * branch 2 of that tree, which is where new applications are placed. The sync flag decides whether
 * adds and removes reach only the current device or every device the manager returns. Clear drops
 * the tree, so add and delete do nothing until InitData runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

using GarriVel.GalraLix.Editor.Classes;
using GarriVel.GalraLix.Editor.Controls;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Editor.Xaml;
using GarriVel.GalraLix.Tools;
using GarriVel.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class VisualizationsPresenterClass : VisualizationsPresenter
    {
        #region Constructors
        public VisualizationsPresenterClass(VisualizationsControl control, EditorManagement editorManager)
        {
            this.control = control;
            // Selection changes in the control are raised again as CurrentVisualizationChanged.
            this.control.CurrentVisualizationChanged += currentVisualizationChanged;
            editorManagement = editorManager;
        }
        #endregion

        #region Methods
        public void Clear()
        {
            this.branches = null;
            this.control.InitData(null, null);
        }

        public void InitData(string model)
        {
            var visualizations = editorManagement.GetVisualizationsListCopy(model);
            this.branches = new VisualizationsTree(visualizations);

            this.control.InitData(this.branches, visualizations);

            // Selects item 0 of branch 0 once the data is loaded.
            control.SelectVisualization(0, 0);
        }

        public void AddVisualization(string model)
        {
            if (this.branches == null)
                return;

            bool found = false;

            // Loops until an add succeeds or the user answers No to the retry question. Cancelling
            // the picker leaves at once. For example, picking a name that already exists shows the
            // question; Yes reopens the picker and No stops.
            while (!found)
            {
                var selectedNode = getApplicationData();

                if (selectedNode == null)
                    return;

                if (!syncMode)
                {
                    if (addApplicationSelectedToDevice(selectedNode, model, editorManagement.CurrentDeviceID))
                    {
                        found = true;
                    }
                    else
                    {
                        var msg = String.Format(Resources.ApplicationExistQuestion, selectedNode.Name);
                        found = MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), msg, MsgBoxIcon.Error, MsgBoxButtons.YesNo) == MsgBoxResult.No;
                    }
                }
                else
                {
                    var added = false;

                    // added is OR-ed across devices, so one device that accepts the application
                    // counts as success even if the others already have it.
                    editorManagement.GetDevices().ToList()
                                    .ForEach(device => added |= addApplicationSelectedToDevice(selectedNode, device.Model, device.DeviceID));

                    if (!added)
                    {
                        var msg = String.Format(Resources.ApplicationExistQuestion, selectedNode.Name);
                        found = MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), msg, MsgBoxIcon.Error, MsgBoxButtons.YesNo) == MsgBoxResult.No;
                    }
                    else
                    {
                        found = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no node, the name already exists for the model, or the model
        /// has no default zones. Otherwise it stores the new visualization with the default zones
        /// attached.
        /// </summary>
        private bool addApplicationSelectedToDevice(ApplicationTreeNode node, string model, int deviceID)
        {
            var visualization = createApplication(node, model, deviceID);

            if (visualization == null)
                return false;

            // Names must be unique within a model; a match fails the add before anything is
            // stored.
            if (editorManagement.GetVisualizationsListCopy(model)[model, visualization.Name] != null)
                return false;

            var zones = editorManagement.GetDefaultZones(model);

            if (zones == null)
                return false;

            // The zones are attached before AddVisualization, so the stored visualization already
            // holds them.
            zones.ToList().ForEach(visualization.Zones.Add);

            editorManagement.AddVisualization(visualization);

            // Other devices are updated only in the store; the tree and the selection follow only
            // the current device.
            if (editorManagement.CurrentDeviceID == deviceID)
            {
                editorManagement.SetCurrentVisualization(visualization);

                branches.Branches[2].Visualizations.Add(visualization);
                // The new entry is the last one. For example, a branch that held 3 items gets it
                // at index 3.
                int nIndex = branches.Branches[2].Visualizations.Count - 1;
                control.SelectVisualization(2, nIndex);
            }

            return true;
        }

        private ApplicationTreeNode getApplicationData()
        {
            ApplicationsWindows applicationsWindow = new ApplicationsWindows();
            // ShowDialog returns a nullable bool; only an explicit true counts as a pick, so
            // closing or cancelling yields null.
            bool? dialogResult = applicationsWindow.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                return applicationsWindow.ApplicationSelected;
            }

            return null;
        }

        private Visualization createApplication(ApplicationTreeNode node, string model, int deviceID)
        {
            // Builds an Application-type visualization from the node's name and full path, with a
            // new ID from the manager.
            return node == null ? null : new Visualization(editorManagement.GetNextVisualizationID(), node.Name, VisualizationType.Application, node.FullPath, deviceID, model);
        }

        public void DeleteVisualization()
        {
            if (this.branches == null)
                return;

            var selectedItem = editorManagement.CurrentVisualization;

            if (selectedItem == null)
                return;

            // Only application entries can be deleted; other types return without asking.
            if (selectedItem.Type != VisualizationType.Application)
                return;

            // The sync wording is used when the removal will apply to every device.
            string msg = string.Format(!syncMode ? Resources.RemoveItemQuestion : Resources.RemoveItemQuestionWithSync, selectedItem.Name);

            if (MsgBox.Show(ApplicationSettings.ProductName.ToUpper(), msg, MsgBoxIcon.Error, MsgBoxButtons.YesNo) != MsgBoxResult.Yes)
                return;

            if (!syncMode)
            {
                // Without sync, the selected object itself is removed from branch 2 and from the
                // store.
                this.branches.Branches[2].Visualizations.Remove(selectedItem);

                editorManagement.RemoveVisualization(selectedItem);
            }
            else
            {
                // With sync, each device's entry is removed by model and name, not by the selected
                // object.
                editorManagement.GetDevices().ToList()
                                .ForEach(device => removeApplicationFromDevice(device.Model, selectedItem, device.DeviceID));
            }
        }

        private void removeApplicationFromDevice(string model, Visualization item, int deviceID)
        {
            // Only the current device's entries appear in the tree, so the branch changes only for
            // that device.
            if (editorManagement.CurrentDeviceID == deviceID)
                branches.Branches[2].Visualizations.Remove(item);

            editorManagement.RemoveVisualization(model, item.Name);
        }

        public void SetSyncMode(bool sync)
        {
            this.syncMode = sync;
        }

        public void SelectDefaultVisualization()
        {
            this.control.SelectDefaultVisualization();
        }

        public void SetWorkingMode(WorkingMode mode)
        {
            this.control.SetWorkingMode(mode);
        }
        #endregion

        #region Fields
        private readonly VisualizationsControl control;
        /// <summary>
        /// Null until InitData runs and again after Clear; add and delete check it first.
        /// </summary>
        private VisualizationsTree branches;

        private readonly EditorManagement editorManagement;

        /// <summary>
        /// Off by default, so adds and deletes reach only the current device until
        /// SetSyncMode(true) is called.
        /// </summary>
        private bool syncMode = false;
        #endregion

        #region Events

        public event CurrentVisualizationChangedEventHandler CurrentVisualizationChanged;

        private void currentVisualizationChanged(Visualization currentVisualization)
        {
            // Raised only when there are subscribers, to avoid invoking a null delegate.
            if (this.CurrentVisualizationChanged != null)
            {
                this.CurrentVisualizationChanged(currentVisualization);
            }
        }

        #endregion
    }
}
