using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Schema;

namespace WelvaLix.Tools.ServiceBusTester
{
    public partial class Form1 : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("Receivers", 1, 1);
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("Senders", 1, 1);
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("", 16, 16);
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("Subscribers", 2, 2);
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("Publishers", 2, 2);
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("ServiceBus", new System.Windows.Forms.TreeNode[] {
            treeNode25,
            treeNode26,
            treeNode27,
            treeNode28,
            treeNode29});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.splitContainerEntities = new System.Windows.Forms.SplitContainer();
            this.treeViewServiceBus = new System.Windows.Forms.TreeView();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.splitContainerMessage = new System.Windows.Forms.SplitContainer();
            this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
            this.buttonParameters = new System.Windows.Forms.Button();
            this.propertyGridBMP = new PropertyGridEx.PropertyGridEx();
            this.labelBMP = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.recentFilesToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripServiceBus = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.getDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.receiversToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.subscribersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripSubscriber = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemShowSubscription = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemDisconnectSubscriber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemConnectSubscriber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemReconnectSubscriber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveSubscriber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClearAllSubscriberMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStripMessage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopyMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripSubscribers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddSubscriber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearAllSubscribers = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripReceivers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddReceiver = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearAllReceivers = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripReceiver = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDisconnectReceiver = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemConnectReceiver = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemReconnectReceiver = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveReceiver = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClearAllReceiverMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPublishers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddPublisher = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearAllPublishers = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPublisher = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemFirePublisher = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemUpdatePublisher = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCopyAddress = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemovePublisher = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripSenders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddSender = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearAllSenders = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripSender = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemFireSender = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemUpdateSender = new System.Windows.Forms.ToolStripMenuItem();
            this.messageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItemSender = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItemSender = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItemSender = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItemSender = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRemoveSender = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEntities)).BeginInit();
            this.splitContainerEntities.Panel1.SuspendLayout();
            this.splitContainerEntities.Panel2.SuspendLayout();
            this.splitContainerEntities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMessage)).BeginInit();
            this.splitContainerMessage.Panel1.SuspendLayout();
            this.splitContainerMessage.Panel2.SuspendLayout();
            this.splitContainerMessage.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStripServiceBus.SuspendLayout();
            this.contextMenuStripSubscriber.SuspendLayout();
            this.contextMenuStripMessage.SuspendLayout();
            this.contextMenuStripSubscribers.SuspendLayout();
            this.contextMenuStripReceivers.SuspendLayout();
            this.contextMenuStripReceiver.SuspendLayout();
            this.contextMenuStripPublishers.SuspendLayout();
            this.contextMenuStripPublisher.SuspendLayout();
            this.contextMenuStripSenders.SuspendLayout();
            this.contextMenuStripSender.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerEntities
            // 
            this.splitContainerEntities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerEntities.Location = new System.Drawing.Point(0, 24);
            this.splitContainerEntities.Name = "splitContainerEntities";
            // 
            // splitContainerEntities.Panel1
            // 
            this.splitContainerEntities.Panel1.Controls.Add(this.treeViewServiceBus);
            // 
            // splitContainerEntities.Panel2
            // 
            this.splitContainerEntities.Panel2.Controls.Add(this.splitContainerMessage);
            this.splitContainerEntities.Size = new System.Drawing.Size(671, 478);
            this.splitContainerEntities.SplitterDistance = 346;
            this.splitContainerEntities.TabIndex = 0;
            // 
            // treeViewServiceBus
            // 
            this.treeViewServiceBus.AllowDrop = true;
            this.treeViewServiceBus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewServiceBus.HideSelection = false;
            this.treeViewServiceBus.ImageIndex = 0;
            this.treeViewServiceBus.ImageList = this.imageListIcons;
            this.treeViewServiceBus.LabelEdit = true;
            this.treeViewServiceBus.Location = new System.Drawing.Point(0, 0);
            this.treeViewServiceBus.Name = "treeViewServiceBus";
            treeNode25.ImageIndex = 1;
            treeNode25.Name = "Receivers";
            treeNode25.SelectedImageIndex = 1;
            treeNode25.Text = "Receivers";
            treeNode26.ImageIndex = 1;
            treeNode26.Name = "Senders";
            treeNode26.SelectedImageIndex = 1;
            treeNode26.Text = "Senders";
            treeNode27.ImageIndex = 16;
            treeNode27.Name = "Node0";
            treeNode27.SelectedImageIndex = 16;
            treeNode27.Text = "";
            treeNode28.ImageIndex = 2;
            treeNode28.Name = "Subscribers";
            treeNode28.SelectedImageIndex = 2;
            treeNode28.Text = "Subscribers";
            treeNode29.ImageIndex = 2;
            treeNode29.Name = "Publishers";
            treeNode29.SelectedImageIndex = 2;
            treeNode29.Text = "Publishers";
            treeNode30.Name = "ServiceBus";
            treeNode30.Text = "ServiceBus";
            this.treeViewServiceBus.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode30});
            this.treeViewServiceBus.SelectedImageIndex = 0;
            this.treeViewServiceBus.ShowNodeToolTips = true;
            this.treeViewServiceBus.Size = new System.Drawing.Size(346, 478);
            this.treeViewServiceBus.TabIndex = 0;
            this.treeViewServiceBus.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewServiceBus_BeforeLabelEdit);
            this.treeViewServiceBus.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewServiceBus_AfterLabelEdit);
            this.treeViewServiceBus.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewServiceBus_ItemDrag);
            this.treeViewServiceBus.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewServiceBus_BeforeSelect);
            this.treeViewServiceBus.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewServiceBus_AfterSelect);
            this.treeViewServiceBus.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewServiceBus_NodeMouseClick);
            this.treeViewServiceBus.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewServiceBus_NodeMouseDoubleClick);
            this.treeViewServiceBus.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewServiceBus_DragDrop);
            this.treeViewServiceBus.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewServiceBus_DragEnter);
            this.treeViewServiceBus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeViewServiceBus_MouseMove);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "Azure.ico");
            this.imageListIcons.Images.SetKeyName(1, "Queue.ico");
            this.imageListIcons.Images.SetKeyName(2, "Topic.ico");
            this.imageListIcons.Images.SetKeyName(3, "queue16.ico");
            this.imageListIcons.Images.SetKeyName(4, "message.ico");
            this.imageListIcons.Images.SetKeyName(5, "disableExec.bmp");
            this.imageListIcons.Images.SetKeyName(6, "Rotate1.ico");
            this.imageListIcons.Images.SetKeyName(7, "Rotate2.ico");
            this.imageListIcons.Images.SetKeyName(8, "Rotate3.ico");
            this.imageListIcons.Images.SetKeyName(9, "Rotate4.ico");
            this.imageListIcons.Images.SetKeyName(10, "Rotate5.ico");
            this.imageListIcons.Images.SetKeyName(11, "Rotate6.ico");
            this.imageListIcons.Images.SetKeyName(12, "Rotate7.ico");
            this.imageListIcons.Images.SetKeyName(13, "Rotate8.ico");
            this.imageListIcons.Images.SetKeyName(14, "service.ico");
            this.imageListIcons.Images.SetKeyName(15, "disableservice.bmp");
            this.imageListIcons.Images.SetKeyName(16, "cloud16.ico");
            this.imageListIcons.Images.SetKeyName(17, "Project.ico");
            this.imageListIcons.Images.SetKeyName(18, "BUSHEAD.ICO");
            this.imageListIcons.Images.SetKeyName(19, "rest.ico");
            this.imageListIcons.Images.SetKeyName(20, "warn.ico");
            // 
            // splitContainerMessage
            // 
            this.splitContainerMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMessage.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMessage.Name = "splitContainerMessage";
            this.splitContainerMessage.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMessage.Panel1
            // 
            this.splitContainerMessage.Panel1.Controls.Add(this.richTextBoxMessage);
            // 
            // splitContainerMessage.Panel2
            // 
            this.splitContainerMessage.Panel2.Controls.Add(this.buttonParameters);
            this.splitContainerMessage.Panel2.Controls.Add(this.propertyGridBMP);
            this.splitContainerMessage.Panel2.Controls.Add(this.labelBMP);
            this.splitContainerMessage.Size = new System.Drawing.Size(321, 478);
            this.splitContainerMessage.SplitterDistance = 239;
            this.splitContainerMessage.TabIndex = 0;
            // 
            // richTextBoxMessage
            // 
            this.richTextBoxMessage.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBoxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxMessage.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxMessage.Name = "richTextBoxMessage";
            this.richTextBoxMessage.ReadOnly = true;
            this.richTextBoxMessage.Size = new System.Drawing.Size(321, 239);
            this.richTextBoxMessage.TabIndex = 0;
            this.richTextBoxMessage.Text = "";
            this.richTextBoxMessage.WordWrap = false;
            this.richTextBoxMessage.TextChanged += new System.EventHandler(this.richTextBoxMessage_TextChanged);
            // 
            // buttonParameters
            // 
            this.buttonParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonParameters.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonParameters.Location = new System.Drawing.Point(294, 3);
            this.buttonParameters.Name = "buttonParameters";
            this.buttonParameters.Size = new System.Drawing.Size(24, 19);
            this.buttonParameters.TabIndex = 3;
            this.buttonParameters.Text = "...";
            this.buttonParameters.UseVisualStyleBackColor = true;
            this.buttonParameters.Visible = false;
            this.buttonParameters.Click += new System.EventHandler(this.buttonParameters_Click);
            // 
            // propertyGridBMP
            // 
            this.propertyGridBMP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridBMP.DocCommentDescription.AutoEllipsis = true;
            this.propertyGridBMP.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridBMP.DocCommentDescription.Location = new System.Drawing.Point(3, 18);
            this.propertyGridBMP.DocCommentDescription.Name = "";
            this.propertyGridBMP.DocCommentDescription.Size = new System.Drawing.Size(312, 37);
            this.propertyGridBMP.DocCommentDescription.TabIndex = 1;
            this.propertyGridBMP.DocCommentImage = null;
            this.propertyGridBMP.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridBMP.DocCommentTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.propertyGridBMP.DocCommentTitle.Location = new System.Drawing.Point(3, 3);
            this.propertyGridBMP.DocCommentTitle.Name = "";
            this.propertyGridBMP.DocCommentTitle.Size = new System.Drawing.Size(312, 15);
            this.propertyGridBMP.DocCommentTitle.TabIndex = 0;
            this.propertyGridBMP.DocCommentTitle.UseMnemonic = false;
            this.propertyGridBMP.Location = new System.Drawing.Point(3, 24);
            this.propertyGridBMP.Name = "propertyGridBMP";
            this.propertyGridBMP.Size = new System.Drawing.Size(318, 211);
            this.propertyGridBMP.TabIndex = 2;
            this.propertyGridBMP.ToolbarVisible = false;
            this.propertyGridBMP.ToolStrip.AccessibleName = "ToolBar";
            this.propertyGridBMP.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.propertyGridBMP.ToolStrip.AllowMerge = false;
            this.propertyGridBMP.ToolStrip.AutoSize = false;
            this.propertyGridBMP.ToolStrip.CanOverflow = false;
            this.propertyGridBMP.ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.propertyGridBMP.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.propertyGridBMP.ToolStrip.Location = new System.Drawing.Point(0, 1);
            this.propertyGridBMP.ToolStrip.Name = "";
            this.propertyGridBMP.ToolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
            this.propertyGridBMP.ToolStrip.Size = new System.Drawing.Size(318, 25);
            this.propertyGridBMP.ToolStrip.TabIndex = 1;
            this.propertyGridBMP.ToolStrip.TabStop = true;
            this.propertyGridBMP.ToolStrip.Text = "PropertyGridToolBar";
            this.propertyGridBMP.ToolStrip.Visible = false;
            this.propertyGridBMP.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridBMP_PropertyValueChanged);
            // 
            // labelBMP
            // 
            this.labelBMP.AutoSize = true;
            this.labelBMP.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.labelBMP.Location = new System.Drawing.Point(2, 8);
            this.labelBMP.Name = "labelBMP";
            this.labelBMP.Size = new System.Drawing.Size(132, 13);
            this.labelBMP.TabIndex = 1;
            this.labelBMP.Text = "BrokeredMessageProperty";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.LightSkyBlue;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolStripMenuItem1,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(671, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItemFile,
            this.saveToolStripMenuItemFile,
            this.saveAsToolStripMenuItemFile,
            this.closeToolStripMenuItemFile,
            this.recentFilesToolStripMenuItemFile,
            this.toolStripSeparator6,
            this.exitToolStripMenuItemFile});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItemFile
            // 
            this.openToolStripMenuItemFile.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Open;
            this.openToolStripMenuItemFile.Name = "openToolStripMenuItemFile";
            this.openToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.openToolStripMenuItemFile.Text = "Open";
            this.openToolStripMenuItemFile.Click += new System.EventHandler(this.openToolStripMenuItemFile_Click);
            // 
            // saveToolStripMenuItemFile
            // 
            this.saveToolStripMenuItemFile.Enabled = false;
            this.saveToolStripMenuItemFile.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.SaveToDisk;
            this.saveToolStripMenuItemFile.Name = "saveToolStripMenuItemFile";
            this.saveToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.saveToolStripMenuItemFile.Text = "Save";
            this.saveToolStripMenuItemFile.Click += new System.EventHandler(this.saveToolStripMenuItemFile_Click);
            // 
            // saveAsToolStripMenuItemFile
            // 
            this.saveAsToolStripMenuItemFile.Enabled = false;
            this.saveAsToolStripMenuItemFile.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.document_save_as;
            this.saveAsToolStripMenuItemFile.Name = "saveAsToolStripMenuItemFile";
            this.saveAsToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.saveAsToolStripMenuItemFile.Text = "Save As";
            this.saveAsToolStripMenuItemFile.Click += new System.EventHandler(this.saveAsToolStripMenuItemFile_Click);
            // 
            // closeToolStripMenuItemFile
            // 
            this.closeToolStripMenuItemFile.Enabled = false;
            this.closeToolStripMenuItemFile.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Close;
            this.closeToolStripMenuItemFile.Name = "closeToolStripMenuItemFile";
            this.closeToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.closeToolStripMenuItemFile.Text = "Close";
            this.closeToolStripMenuItemFile.Click += new System.EventHandler(this.closeToolStripMenuItemFile_Click);
            // 
            // recentFilesToolStripMenuItemFile
            // 
            this.recentFilesToolStripMenuItemFile.Name = "recentFilesToolStripMenuItemFile";
            this.recentFilesToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.recentFilesToolStripMenuItemFile.Text = "Recent Files";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(133, 6);
            // 
            // exitToolStripMenuItemFile
            // 
            this.exitToolStripMenuItemFile.Name = "exitToolStripMenuItemFile";
            this.exitToolStripMenuItemFile.Size = new System.Drawing.Size(136, 22);
            this.exitToolStripMenuItemFile.Text = "Exit";
            this.exitToolStripMenuItemFile.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(12, 20);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.About;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.aboutToolStripMenuItem.Text = "About Service Bus Tester";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // contextMenuStripServiceBus
            // 
            this.contextMenuStripServiceBus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemConnect,
            this.getDataToolStripMenuItem});
            this.contextMenuStripServiceBus.Name = "contextMenuStripServiceBus";
            this.contextMenuStripServiceBus.Size = new System.Drawing.Size(120, 48);
            // 
            // toolStripMenuItemConnect
            // 
            this.toolStripMenuItemConnect.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.cloud16;
            this.toolStripMenuItemConnect.Name = "toolStripMenuItemConnect";
            this.toolStripMenuItemConnect.Size = new System.Drawing.Size(119, 22);
            this.toolStripMenuItemConnect.Text = "Connect";
            this.toolStripMenuItemConnect.ToolTipText = "Connect to the Service Bus Namespaces";
            this.toolStripMenuItemConnect.Click += new System.EventHandler(this.toolStripMenuItemConnect_Click);
            // 
            // getDataToolStripMenuItem
            // 
            this.getDataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.receiversToolStripMenuItem,
            this.sendersToolStripMenuItem,
            this.subscribersToolStripMenuItem,
            this.publishersToolStripMenuItem});
            this.getDataToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.rest;
            this.getDataToolStripMenuItem.Name = "getDataToolStripMenuItem";
            this.getDataToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.getDataToolStripMenuItem.Text = "Get";
            // 
            // receiversToolStripMenuItem
            // 
            this.receiversToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Queue;
            this.receiversToolStripMenuItem.Name = "receiversToolStripMenuItem";
            this.receiversToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.receiversToolStripMenuItem.Text = "Receivers";
            this.receiversToolStripMenuItem.Click += new System.EventHandler(this.receiversToolStripMenuItem_Click);
            // 
            // sendersToolStripMenuItem
            // 
            this.sendersToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Sender;
            this.sendersToolStripMenuItem.Name = "sendersToolStripMenuItem";
            this.sendersToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.sendersToolStripMenuItem.Text = "Senders";
            this.sendersToolStripMenuItem.Click += new System.EventHandler(this.sendersToolStripMenuItem_Click);
            // 
            // subscribersToolStripMenuItem
            // 
            this.subscribersToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Topic;
            this.subscribersToolStripMenuItem.Name = "subscribersToolStripMenuItem";
            this.subscribersToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.subscribersToolStripMenuItem.Text = "Subscribers";
            this.subscribersToolStripMenuItem.Click += new System.EventHandler(this.subscribersToolStripMenuItem_Click);
            // 
            // publishersToolStripMenuItem
            // 
            this.publishersToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Topic;
            this.publishersToolStripMenuItem.Name = "publishersToolStripMenuItem";
            this.publishersToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.publishersToolStripMenuItem.Text = "Publishers";
            this.publishersToolStripMenuItem.Click += new System.EventHandler(this.publishersToolStripMenuItem_Click);
            // 
            // contextMenuStripSubscriber
            // 
            this.contextMenuStripSubscriber.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemShowSubscription,
            this.toolStripSeparator4,
            this.toolStripMenuItemDisconnectSubscriber,
            this.toolStripMenuItemConnectSubscriber,
            this.toolStripMenuItemReconnectSubscriber,
            this.toolStripMenuItemRemoveSubscriber,
            this.toolStripSeparator1,
            this.toolStripMenuItemClearAllSubscriberMessages,
            this.toolStripSeparator3});
            this.contextMenuStripSubscriber.Name = "contextMenuStripServiceBus";
            this.contextMenuStripSubscriber.Size = new System.Drawing.Size(173, 154);
            // 
            // toolStripMenuItemShowSubscription
            // 
            this.toolStripMenuItemShowSubscription.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Subscription;
            this.toolStripMenuItemShowSubscription.Name = "toolStripMenuItemShowSubscription";
            this.toolStripMenuItemShowSubscription.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemShowSubscription.Text = "Show Subscription";
            this.toolStripMenuItemShowSubscription.ToolTipText = "Show Subscription for this Subscriber";
            this.toolStripMenuItemShowSubscription.Click += new System.EventHandler(this.toolStripMenuItemShowSubscription_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(169, 6);
            // 
            // toolStripMenuItemDisconnectSubscriber
            // 
            this.toolStripMenuItemDisconnectSubscriber.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.disableExec;
            this.toolStripMenuItemDisconnectSubscriber.Name = "toolStripMenuItemDisconnectSubscriber";
            this.toolStripMenuItemDisconnectSubscriber.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemDisconnectSubscriber.Text = "Disconnect";
            this.toolStripMenuItemDisconnectSubscriber.ToolTipText = "Disconnect Subscriber from the Service Bus";
            this.toolStripMenuItemDisconnectSubscriber.Visible = false;
            this.toolStripMenuItemDisconnectSubscriber.Click += new System.EventHandler(this.toolStripMenuItemDisconnectSubscriber_Click);
            // 
            // toolStripMenuItemConnectSubscriber
            // 
            this.toolStripMenuItemConnectSubscriber.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.queue16;
            this.toolStripMenuItemConnectSubscriber.Name = "toolStripMenuItemConnectSubscriber";
            this.toolStripMenuItemConnectSubscriber.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemConnectSubscriber.Text = "Connect";
            this.toolStripMenuItemConnectSubscriber.ToolTipText = "Connect Subscriber to the Service Bus";
            this.toolStripMenuItemConnectSubscriber.Visible = false;
            this.toolStripMenuItemConnectSubscriber.Click += new System.EventHandler(this.toolStripMenuItemConnectSubscriber_Click);
            // 
            // toolStripMenuItemReconnectSubscriber
            // 
            this.toolStripMenuItemReconnectSubscriber.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.queue16;
            this.toolStripMenuItemReconnectSubscriber.Name = "toolStripMenuItemReconnectSubscriber";
            this.toolStripMenuItemReconnectSubscriber.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemReconnectSubscriber.Text = "Reconnect";
            this.toolStripMenuItemReconnectSubscriber.ToolTipText = "Reconnect (recreate) Subscriber";
            this.toolStripMenuItemReconnectSubscriber.Click += new System.EventHandler(this.toolStripMenuItemReconnectSubscriber_Click);
            // 
            // toolStripMenuItemRemoveSubscriber
            // 
            this.toolStripMenuItemRemoveSubscriber.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Delete;
            this.toolStripMenuItemRemoveSubscriber.Name = "toolStripMenuItemRemoveSubscriber";
            this.toolStripMenuItemRemoveSubscriber.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemRemoveSubscriber.Text = "Remove";
            this.toolStripMenuItemRemoveSubscriber.ToolTipText = "Remove Subscriber";
            this.toolStripMenuItemRemoveSubscriber.Click += new System.EventHandler(this.toolStripMenuItemRemoveSubscriber_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
            // 
            // toolStripMenuItemClearAllSubscriberMessages
            // 
            this.toolStripMenuItemClearAllSubscriberMessages.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllSubscriberMessages.Name = "toolStripMenuItemClearAllSubscriberMessages";
            this.toolStripMenuItemClearAllSubscriberMessages.Size = new System.Drawing.Size(172, 22);
            this.toolStripMenuItemClearAllSubscriberMessages.Text = "Clear";
            this.toolStripMenuItemClearAllSubscriberMessages.ToolTipText = "Clear all message for this Subecriber";
            this.toolStripMenuItemClearAllSubscriberMessages.Click += new System.EventHandler(this.toolStripMenuItemClearAllSubscriberMessages_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(169, 6);
            // 
            // contextMenuStripMessage
            // 
            this.contextMenuStripMessage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCopyMessage,
            this.toolStripSeparator11,
            this.removeToolStripMenuItem1});
            this.contextMenuStripMessage.Name = "contextMenuStripServiceBus";
            this.contextMenuStripMessage.Size = new System.Drawing.Size(118, 54);
            // 
            // toolStripMenuItemCopyMessage
            // 
            this.toolStripMenuItemCopyMessage.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage1;
            this.toolStripMenuItemCopyMessage.Name = "toolStripMenuItemCopyMessage";
            this.toolStripMenuItemCopyMessage.Size = new System.Drawing.Size(117, 22);
            this.toolStripMenuItemCopyMessage.Text = "Copy";
            this.toolStripMenuItemCopyMessage.ToolTipText = "Copy message and BMP to the clipboard";
            this.toolStripMenuItemCopyMessage.Click += new System.EventHandler(this.toolStripMenuItemCopyMessage_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(114, 6);
            // 
            // removeToolStripMenuItem1
            // 
            this.removeToolStripMenuItem1.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Delete;
            this.removeToolStripMenuItem1.Name = "removeToolStripMenuItem1";
            this.removeToolStripMenuItem1.Size = new System.Drawing.Size(117, 22);
            this.removeToolStripMenuItem1.Text = "Remove";
            this.removeToolStripMenuItem1.ToolTipText = "Remove message from the Subscriber";
            this.removeToolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItemRemoveMessage_Click);
            // 
            // contextMenuStripSubscribers
            // 
            this.contextMenuStripSubscribers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddSubscriber,
            this.toolStripMenuItemClearAllSubscribers});
            this.contextMenuStripSubscribers.Name = "contextMenuStripServiceBus";
            this.contextMenuStripSubscribers.Size = new System.Drawing.Size(102, 48);
            // 
            // toolStripMenuItemAddSubscriber
            // 
            this.toolStripMenuItemAddSubscriber.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Add;
            this.toolStripMenuItemAddSubscriber.Name = "toolStripMenuItemAddSubscriber";
            this.toolStripMenuItemAddSubscriber.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemAddSubscriber.Text = "Add";
            this.toolStripMenuItemAddSubscriber.ToolTipText = "Add new Subscriber";
            this.toolStripMenuItemAddSubscriber.Click += new System.EventHandler(this.toolStripMenuItemAddSubscriber_Click);
            // 
            // toolStripMenuItemClearAllSubscribers
            // 
            this.toolStripMenuItemClearAllSubscribers.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllSubscribers.Name = "toolStripMenuItemClearAllSubscribers";
            this.toolStripMenuItemClearAllSubscribers.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemClearAllSubscribers.Text = "Clear";
            this.toolStripMenuItemClearAllSubscribers.ToolTipText = "Delete received messages for all Subscribers ";
            this.toolStripMenuItemClearAllSubscribers.Click += new System.EventHandler(this.toolStripMenuItemClearAllSubscribers_Click);
            // 
            // contextMenuStripReceivers
            // 
            this.contextMenuStripReceivers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddReceiver,
            this.toolStripMenuItemClearAllReceivers});
            this.contextMenuStripReceivers.Name = "contextMenuStripServiceBus";
            this.contextMenuStripReceivers.Size = new System.Drawing.Size(102, 48);
            // 
            // toolStripMenuItemAddReceiver
            // 
            this.toolStripMenuItemAddReceiver.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Add;
            this.toolStripMenuItemAddReceiver.Name = "toolStripMenuItemAddReceiver";
            this.toolStripMenuItemAddReceiver.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemAddReceiver.Text = "Add";
            this.toolStripMenuItemAddReceiver.Click += new System.EventHandler(this.toolStripMenuItemAddReceiver_Click);
            // 
            // toolStripMenuItemClearAllReceivers
            // 
            this.toolStripMenuItemClearAllReceivers.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllReceivers.Name = "toolStripMenuItemClearAllReceivers";
            this.toolStripMenuItemClearAllReceivers.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemClearAllReceivers.Text = "Clear";
            this.toolStripMenuItemClearAllReceivers.Click += new System.EventHandler(this.toolStripMenuItemClearAllReceivers_Click);
            // 
            // contextMenuStripReceiver
            // 
            this.contextMenuStripReceiver.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDisconnectReceiver,
            this.toolStripMenuItemConnectReceiver,
            this.toolStripMenuItemReconnectReceiver,
            this.toolStripMenuItemRemoveReceiver,
            this.toolStripSeparator2,
            this.toolStripMenuItemClearAllReceiverMessages});
            this.contextMenuStripReceiver.Name = "contextMenuStripServiceBus";
            this.contextMenuStripReceiver.Size = new System.Drawing.Size(134, 120);
            // 
            // toolStripMenuItemDisconnectReceiver
            // 
            this.toolStripMenuItemDisconnectReceiver.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.disableservice;
            this.toolStripMenuItemDisconnectReceiver.Name = "toolStripMenuItemDisconnectReceiver";
            this.toolStripMenuItemDisconnectReceiver.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemDisconnectReceiver.Text = "Disconnect";
            this.toolStripMenuItemDisconnectReceiver.Visible = false;
            this.toolStripMenuItemDisconnectReceiver.Click += new System.EventHandler(this.toolStripMenuItemDisconnectReceiver_Click);
            // 
            // toolStripMenuItemConnectReceiver
            // 
            this.toolStripMenuItemConnectReceiver.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.disableservice1;
            this.toolStripMenuItemConnectReceiver.Name = "toolStripMenuItemConnectReceiver";
            this.toolStripMenuItemConnectReceiver.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemConnectReceiver.Text = "Connect";
            this.toolStripMenuItemConnectReceiver.Visible = false;
            this.toolStripMenuItemConnectReceiver.Click += new System.EventHandler(this.toolStripMenuItemConnectReceiver_Click);
            // 
            // toolStripMenuItemReconnectReceiver
            // 
            this.toolStripMenuItemReconnectReceiver.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.disableservice1;
            this.toolStripMenuItemReconnectReceiver.Name = "toolStripMenuItemReconnectReceiver";
            this.toolStripMenuItemReconnectReceiver.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemReconnectReceiver.Text = "Reconnect";
            this.toolStripMenuItemReconnectReceiver.Click += new System.EventHandler(this.toolStripMenuItemReconnectReceiver_Click);
            // 
            // toolStripMenuItemRemoveReceiver
            // 
            this.toolStripMenuItemRemoveReceiver.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Delete;
            this.toolStripMenuItemRemoveReceiver.Name = "toolStripMenuItemRemoveReceiver";
            this.toolStripMenuItemRemoveReceiver.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemRemoveReceiver.Text = "Remove";
            this.toolStripMenuItemRemoveReceiver.Click += new System.EventHandler(this.toolStripMenuItemRemoveReceiver_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(130, 6);
            // 
            // toolStripMenuItemClearAllReceiverMessages
            // 
            this.toolStripMenuItemClearAllReceiverMessages.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllReceiverMessages.Name = "toolStripMenuItemClearAllReceiverMessages";
            this.toolStripMenuItemClearAllReceiverMessages.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemClearAllReceiverMessages.Text = "Clear";
            this.toolStripMenuItemClearAllReceiverMessages.Click += new System.EventHandler(this.toolStripMenuItemClearAllReceiverMessages_Click);
            // 
            // contextMenuStripPublishers
            // 
            this.contextMenuStripPublishers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddPublisher,
            this.toolStripMenuItemClearAllPublishers});
            this.contextMenuStripPublishers.Name = "contextMenuStripServiceBus";
            this.contextMenuStripPublishers.Size = new System.Drawing.Size(102, 48);
            // 
            // toolStripMenuItemAddPublisher
            // 
            this.toolStripMenuItemAddPublisher.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Add;
            this.toolStripMenuItemAddPublisher.Name = "toolStripMenuItemAddPublisher";
            this.toolStripMenuItemAddPublisher.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemAddPublisher.Text = "Add";
            this.toolStripMenuItemAddPublisher.ToolTipText = "Add new Publsiher";
            this.toolStripMenuItemAddPublisher.Click += new System.EventHandler(this.toolStripMenuItemAddPublisher_Click);
            // 
            // toolStripMenuItemClearAllPublishers
            // 
            this.toolStripMenuItemClearAllPublishers.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllPublishers.Name = "toolStripMenuItemClearAllPublishers";
            this.toolStripMenuItemClearAllPublishers.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemClearAllPublishers.Text = "Clear";
            this.toolStripMenuItemClearAllPublishers.ToolTipText = "Clear all Publsihers";
            this.toolStripMenuItemClearAllPublishers.Click += new System.EventHandler(this.toolStripMenuItemClearAllPublisherMessages_Click);
            // 
            // contextMenuStripPublisher
            // 
            this.contextMenuStripPublisher.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFirePublisher,
            this.toolStripSeparator7,
            this.toolStripMenuItemUpdatePublisher,
            this.toolStripMenuItemMessage,
            this.toolStripSeparator5,
            this.toolStripMenuItemCopyAddress,
            this.toolStripMenuItemRemovePublisher});
            this.contextMenuStripPublisher.Name = "contextMenuStripServiceBus";
            this.contextMenuStripPublisher.Size = new System.Drawing.Size(148, 126);
            // 
            // toolStripMenuItemFirePublisher
            // 
            this.toolStripMenuItemFirePublisher.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.call;
            this.toolStripMenuItemFirePublisher.Name = "toolStripMenuItemFirePublisher";
            this.toolStripMenuItemFirePublisher.Size = new System.Drawing.Size(147, 22);
            this.toolStripMenuItemFirePublisher.Text = "Fire";
            this.toolStripMenuItemFirePublisher.ToolTipText = "Fire message to the Topic channel";
            this.toolStripMenuItemFirePublisher.Click += new System.EventHandler(this.toolStripMenuItemFirePublisher_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(144, 6);
            // 
            // toolStripMenuItemUpdatePublisher
            // 
            this.toolStripMenuItemUpdatePublisher.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.SaveToDisk;
            this.toolStripMenuItemUpdatePublisher.Name = "toolStripMenuItemUpdatePublisher";
            this.toolStripMenuItemUpdatePublisher.Size = new System.Drawing.Size(147, 22);
            this.toolStripMenuItemUpdatePublisher.Text = "Update";
            this.toolStripMenuItemUpdatePublisher.ToolTipText = "Update Publisher node";
            this.toolStripMenuItemUpdatePublisher.Click += new System.EventHandler(this.toolStripMenuItemUpdatePublisher_Click);
            // 
            // toolStripMenuItemMessage
            // 
            this.toolStripMenuItemMessage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.toolStripMenuItemMessage.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage1;
            this.toolStripMenuItemMessage.Name = "toolStripMenuItemMessage";
            this.toolStripMenuItemMessage.Size = new System.Drawing.Size(147, 22);
            this.toolStripMenuItemMessage.Text = "Message";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Enabled = false;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.ToolTipText = "Paste the message and BMP from the clipboard";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(144, 6);
            // 
            // toolStripMenuItemCopyAddress
            // 
            this.toolStripMenuItemCopyAddress.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Paste;
            this.toolStripMenuItemCopyAddress.Name = "toolStripMenuItemCopyAddress";
            this.toolStripMenuItemCopyAddress.Size = new System.Drawing.Size(147, 22);
            this.toolStripMenuItemCopyAddress.Text = "Copy Address";
            this.toolStripMenuItemCopyAddress.Click += new System.EventHandler(this.toolStripMenuItemCopyAddress_Click);
            // 
            // toolStripMenuItemRemovePublisher
            // 
            this.toolStripMenuItemRemovePublisher.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Delete;
            this.toolStripMenuItemRemovePublisher.Name = "toolStripMenuItemRemovePublisher";
            this.toolStripMenuItemRemovePublisher.Size = new System.Drawing.Size(147, 22);
            this.toolStripMenuItemRemovePublisher.Text = "Remove";
            this.toolStripMenuItemRemovePublisher.ToolTipText = "Remove Publisher";
            this.toolStripMenuItemRemovePublisher.Click += new System.EventHandler(this.toolStripMenuItemRemovePublisher_Click);
            // 
            // contextMenuStripSenders
            // 
            this.contextMenuStripSenders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddSender,
            this.toolStripMenuItemClearAllSenders});
            this.contextMenuStripSenders.Name = "contextMenuStripServiceBus";
            this.contextMenuStripSenders.Size = new System.Drawing.Size(102, 48);
            // 
            // toolStripMenuItemAddSender
            // 
            this.toolStripMenuItemAddSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Add;
            this.toolStripMenuItemAddSender.Name = "toolStripMenuItemAddSender";
            this.toolStripMenuItemAddSender.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemAddSender.Text = "Add";
            this.toolStripMenuItemAddSender.Click += new System.EventHandler(this.toolStripMenuItemAddSender_Click);
            // 
            // toolStripMenuItemClearAllSenders
            // 
            this.toolStripMenuItemClearAllSenders.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage;
            this.toolStripMenuItemClearAllSenders.Name = "toolStripMenuItemClearAllSenders";
            this.toolStripMenuItemClearAllSenders.Size = new System.Drawing.Size(101, 22);
            this.toolStripMenuItemClearAllSenders.Text = "Clear";
            this.toolStripMenuItemClearAllSenders.Click += new System.EventHandler(this.toolStripMenuItemClearAllSenderMessages_Click);
            // 
            // contextMenuStripSender
            // 
            this.contextMenuStripSender.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFireSender,
            this.toolStripSeparator9,
            this.toolStripMenuItemUpdateSender,
            this.messageToolStripMenuItem,
            this.toolStripSeparator8,
            this.toolStripMenuItemRemoveSender});
            this.contextMenuStripSender.Name = "contextMenuStripServiceBus";
            this.contextMenuStripSender.Size = new System.Drawing.Size(121, 104);
            // 
            // toolStripMenuItemFireSender
            // 
            this.toolStripMenuItemFireSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.call;
            this.toolStripMenuItemFireSender.Name = "toolStripMenuItemFireSender";
            this.toolStripMenuItemFireSender.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemFireSender.Text = "Send";
            this.toolStripMenuItemFireSender.Click += new System.EventHandler(this.toolStripMenuItemFireSender_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(117, 6);
            // 
            // toolStripMenuItemUpdateSender
            // 
            this.toolStripMenuItemUpdateSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.SaveToDisk;
            this.toolStripMenuItemUpdateSender.Name = "toolStripMenuItemUpdateSender";
            this.toolStripMenuItemUpdateSender.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemUpdateSender.Text = "Update";
            this.toolStripMenuItemUpdateSender.Click += new System.EventHandler(this.toolStripMenuItemUpdatePublisher_Click);
            // 
            // messageToolStripMenuItem
            // 
            this.messageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItemSender,
            this.saveToolStripMenuItemSender,
            this.saveAsToolStripMenuItemSender,
            this.pasteToolStripMenuItemSender});
            this.messageToolStripMenuItem.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.deleteMessage1;
            this.messageToolStripMenuItem.Name = "messageToolStripMenuItem";
            this.messageToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.messageToolStripMenuItem.Text = "Message";
            // 
            // loadToolStripMenuItemSender
            // 
            this.loadToolStripMenuItemSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.human_document_open;
            this.loadToolStripMenuItemSender.Name = "loadToolStripMenuItemSender";
            this.loadToolStripMenuItemSender.Size = new System.Drawing.Size(114, 22);
            this.loadToolStripMenuItemSender.Text = "Load";
            this.loadToolStripMenuItemSender.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItemSender
            // 
            this.saveToolStripMenuItemSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Save;
            this.saveToolStripMenuItemSender.Name = "saveToolStripMenuItemSender";
            this.saveToolStripMenuItemSender.Size = new System.Drawing.Size(114, 22);
            this.saveToolStripMenuItemSender.Text = "Save";
            this.saveToolStripMenuItemSender.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItemSender
            // 
            this.saveAsToolStripMenuItemSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.document_save_as;
            this.saveAsToolStripMenuItemSender.Name = "saveAsToolStripMenuItemSender";
            this.saveAsToolStripMenuItemSender.Size = new System.Drawing.Size(114, 22);
            this.saveAsToolStripMenuItemSender.Text = "Save As";
            this.saveAsToolStripMenuItemSender.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItemSender
            // 
            this.pasteToolStripMenuItemSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Paste;
            this.pasteToolStripMenuItemSender.Name = "pasteToolStripMenuItemSender";
            this.pasteToolStripMenuItemSender.Size = new System.Drawing.Size(114, 22);
            this.pasteToolStripMenuItemSender.Text = "Paste";
            this.pasteToolStripMenuItemSender.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(117, 6);
            // 
            // toolStripMenuItemRemoveSender
            // 
            this.toolStripMenuItemRemoveSender.Image = global::WelvaLix.Tools.ServiceBusTester.Properties.Resources.Delete;
            this.toolStripMenuItemRemoveSender.Name = "toolStripMenuItemRemoveSender";
            this.toolStripMenuItemRemoveSender.Size = new System.Drawing.Size(120, 22);
            this.toolStripMenuItemRemoveSender.Text = "Remove";
            this.toolStripMenuItemRemoveSender.Click += new System.EventHandler(this.toolStripMenuItemRemoveSender_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(671, 502);
            this.Controls.Add(this.splitContainerEntities);
            this.Controls.Add(this.menuStrip1);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Service Bus Tester";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.splitContainerEntities.Panel1.ResumeLayout(false);
            this.splitContainerEntities.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerEntities)).EndInit();
            this.splitContainerEntities.ResumeLayout(false);
            this.splitContainerMessage.Panel1.ResumeLayout(false);
            this.splitContainerMessage.Panel2.ResumeLayout(false);
            this.splitContainerMessage.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMessage)).EndInit();
            this.splitContainerMessage.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStripServiceBus.ResumeLayout(false);
            this.contextMenuStripSubscriber.ResumeLayout(false);
            this.contextMenuStripMessage.ResumeLayout(false);
            this.contextMenuStripSubscribers.ResumeLayout(false);
            this.contextMenuStripReceivers.ResumeLayout(false);
            this.contextMenuStripReceiver.ResumeLayout(false);
            this.contextMenuStripPublishers.ResumeLayout(false);
            this.contextMenuStripPublisher.ResumeLayout(false);
            this.contextMenuStripSenders.ResumeLayout(false);
            this.contextMenuStripSender.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
