/*
 * Tree nodes that build GSD category trees from JSON: each one reads its JToken from Tag in
 * RenderUI, takes Name as its text and adds child nodes for the entries in its lists.
 * GSDCategoryATreeNode adds serial number or device group children from SerialNumberList, then one
 * GSDSubCategoryATreeNode for each SubCategoryList entry. GSDSubCategoryATreeNode does only the
 * serial number part, with its own rule. CloseUI closes the child nodes that implement IAppUI,
 * then clears Nodes and Tag. RenderUI must run after Tag is set, and calling it twice adds the
 * children again.
 */
namespace PelmeDor.Common.GUI
{
    using Mimevan.Tools.UI.Local;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using NLog;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.Common;

    /// <summary>
    /// Sub category node that splits its serial numbers by comparing each SerialNumber with the
    /// node's own Name.
    /// </summary>
    public class GSDSubCategoryATreeNode : TreeNode, IAppUI
    {
        #region 接口实现

        public void RenderUI()
        {
            if (!(this.Tag is JToken subCategoryAJToken))
            {

            }
            else
            {
                String Name = subCategoryAJToken.Value<String>("Name");
                this.Text = Name;

                if (!(subCategoryAJToken["SerialNumberList"] is JArray serialNumberJArray))
                {

                }
                else
                {
                    if (serialNumberJArray.Count < 1)
                    {

                    }
                    else
                    {
                        foreach (JToken serialNumberJToken in serialNumberJArray)
                        {
                            string SerialNumber = serialNumberJToken.Value<String>("SerialNumber");

                            // Example: Name "X" with entries whose SerialNumber is "A" and "X"
                            // gives a serial number node for A, then the device groups of X as
                            // direct children of this node.
                            if (SerialNumber != Name)
                            {
                                GSDSerialNumberTreeNode serialNumberNode = new GSDSerialNumberTreeNode();
                                serialNumberNode.Tag = serialNumberJToken;
                                serialNumberNode.RenderUI();

                                this.Nodes.Add(serialNumberNode);
                            }
                            else
                            {
                                // A matching entry with a missing or empty DeviceGroupList ends
                                // the whole loop, so later entries in SerialNumberList add no
                                // nodes.
                                if (!(serialNumberJToken["DeviceGroupList"] is JArray deviceGroupJArray))
                                {
                                    break;
                                }
                                else
                                {
                                    if (deviceGroupJArray.Count < 1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        foreach (JToken deviceGroupJToken in deviceGroupJArray)
                                        {
                                            GSDDeviceGroupTreeNode deviceGroupNode = new GSDDeviceGroupTreeNode();
                                            deviceGroupNode.Tag = deviceGroupJToken;
                                            deviceGroupNode.RenderUI();

                                            this.Nodes.Add(deviceGroupNode);
                                        }
                                    }
                                }    
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each child that implements IAppUI is closed first, so nested sub category nodes clear
        /// their own children before this node's list is cleared.
        /// </summary>
        public void CloseUI()
        {
            if (this.Nodes != null)
            {
                if (this.Nodes.Count > 0)
                {
                    foreach (TreeNode tn in this.Nodes)
                    {
                        if (tn is IAppUI)
                        {
                            IAppUI tnIAU = tn as IAppUI;
                            if (tnIAU != null)
                            {
                                tnIAU.CloseUI();
                            }
                        }
                    }
                    this.Nodes.Clear();
                }
            }
            this.Tag = null;
        }

        #endregion

        /// <summary>
        /// These defaults show until RenderUI replaces Text with Name; ImageKey picks an image only
        /// if the tree's ImageList has that key.
        /// </summary>
        public GSDSubCategoryATreeNode()
        {
            this.Name = "GSDSubCategoryATreeNode";
            this.Text = "GSD Sub Category A";
            this.ImageKey = "GSDSubCategoryA";
        }
    }

    /// <summary>
    /// Category node that chooses the child type for each serial number by its Count, then adds its
    /// sub categories.
    /// </summary>
    public class GSDCategoryATreeNode : TreeNode, IAppUI
    {
        #region 接口实现

        public void RenderUI()
        {
            if (!(this.Tag is JToken categoryAJToken))
            {

            }
            else
            {
                String Name = categoryAJToken.Value<String>("Name");
                this.Text = Name;
                if (!(categoryAJToken["SerialNumberList"] is JArray serialNumberJArray))
                {

                }
                else
                {
                    if (serialNumberJArray.Count < 1)
                    {

                    }
                    else
                    {
                        foreach (JToken serialNumberJToken in serialNumberJArray)
                        {
                            // Count 0 or less adds nothing, a Count above 1 adds a
                            // GSDSerialNumberTreeNode, and a Count of exactly 1 puts that entry's
                            // device groups directly under this node. For example, counts 3, 0, 1
                            // give one serial number node followed by the third entry's groups.
                            int Count = serialNumberJToken.Value<int>("Count");
                            if (Count < 1)
                            {

                            }
                            else if (Count > 1)
                            {
                                    
                                GSDSerialNumberTreeNode serialNumberNode = new GSDSerialNumberTreeNode();
                               
                                serialNumberNode.Tag = serialNumberJToken;
                                serialNumberNode.RenderUI();

                                this.Nodes.Add(serialNumberNode);
                            }
                            else if (Count == 1)
                            {
                                // A Count 1 entry without device groups stops the serial number
                                // loop, so later entries are skipped; sub categories are still
                                // added below.
                                if (!(serialNumberJToken["DeviceGroupList"] is JArray deviceGroupJArray))
                                {
                                    break;
                                }
                                else
                                {
                                    if (deviceGroupJArray.Count < 1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        foreach (JToken deviceGroupJToken in deviceGroupJArray)
                                        {
                                            GSDDeviceGroupTreeNode deviceGroupNode = new GSDDeviceGroupTreeNode();
                                            deviceGroupNode.Tag = deviceGroupJToken;
                                            deviceGroupNode.RenderUI();

                                            this.Nodes.Add(deviceGroupNode);
                                        }
                                    }
                                }
                            }        
                        }
                    }
                }

                // Sub categories are added after all serial number children, so they appear last.
                if (!(categoryAJToken["SubCategoryList"] is JArray subCategoryJArray))
                {
                    
                }
                else
                {
                    if (subCategoryJArray.Count < 1)
                    {

                    }
                    else
                    {
                        foreach (JToken subCategoryJToken in subCategoryJArray)
                        {
                            GSDSubCategoryATreeNode subCategoryATreeNode = new GSDSubCategoryATreeNode();
                            subCategoryATreeNode.Tag = subCategoryJToken;
                            subCategoryATreeNode.RenderUI();

                            this.Nodes.Add(subCategoryATreeNode);
                        }
                    }
                }
            }
        }

        public void CloseUI()
        {
            if (this.Nodes != null)
            {
                if (this.Nodes.Count > 0)
                {
                    foreach (TreeNode tn in this.Nodes)
                    {
                        if (tn is IAppUI)
                        {
                            IAppUI tnIAU = tn as IAppUI;
                            if (tnIAU != null)
                            {
                                tnIAU.CloseUI();
                            }
                        }
                    }
                    this.Nodes.Clear();
                }
            }
            this.Tag = null;
        }

        #endregion

        public GSDCategoryATreeNode()
        {
            this.Name = "GSDCategoryATreeNode";
            this.Text = "GSD Category A";
            this.ImageKey = "GSDCategoryA";
        }
    }
}
