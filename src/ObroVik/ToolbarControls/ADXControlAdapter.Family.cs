/*
 * Defines a designer component that ties an owner object to the shared static adapter manager and
 * holds one ControlNeeded handler. Its protected helpers pass explorer and inspector notifications
 * (new, activate, close) to the manager, along with instance creation and lookup, always including
 * the owner. The owner-taking constructor finds a designer-placed adapter of the same runtime type
 * in the add-in module's container, copies its handler, and then initializes the manager with the
 * host type. Derived adapters choose that host type by overriding HostType.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Resources;

namespace ObroVik.ToolbarControls
{
    #region ADXControlAdapter
    [ToolboxItem(false)]
    [ComVisible(false)]
    
    public class ADXControlAdapter : Component
    {
        /// <summary>
        /// Set only by the owner-taking constructor and handed to every manager call below; it
        /// stays null for adapters built by the designer constructors.
        /// </summary>
        private object owner;
        /// <summary>
        /// Holds at most one handler: the event accessors replace or clear it rather than combining
        /// delegates.
        /// </summary>
        internal ADXEvents_ControlNeeded controlNeeded;

        public ADXControlAdapter()
        {
            this.InitializeComponent();
        }

        public ADXControlAdapter(IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the adapter through the manager; finalizer-driven
            // calls go straight to the base.
            if (disposing && (this.Manager != null))
            {
                this.Manager.DisposeControlAdapter(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        #region internal code

        public ADXControlAdapter(object owner, int dummy)
        {
            this.InitializeComponent();
            this.owner = owner;

            // Reads the owner's AddinModule property by reflection, public or not. This sits
            // outside the try, so a failure here propagates to the caller.
            object m = owner.GetType().InvokeMember("AddinModule", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, owner, null);
            try
            {
                IContainer container = (IContainer)m.GetType().InvokeMember("GetContainer", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, m, null);
                Type type = GetType();
                if (container != null)
                {
                    for (int i = 0; i < container.Components.Count; i++)
                    {
                        // Matches on the full type name of this runtime type, so an
                        // ADXWordControlAdapter adopts the handler of the first
                        // ADXWordControlAdapter placed at design time. Any reflection or cast
                        // failure is swallowed, leaving controlNeeded null.
                        if (container.Components[i].GetType().FullName == type.FullName)
                        {
                            this.controlNeeded = ((ADXControlAdapter)container.Components[i]).controlNeeded;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            // HostType is virtual, so a derived override already applies here during base
            // construction; for example, a Word adapter passes ohaWord.
            ADXAdapterManager.Initialize(this.HostType, m);
        }

        [Description("Occurs before the actual control is created. Allows specifying the control to show.")]
        public event ADXEvents_ControlNeeded ControlNeeded
        {
            add { this.controlNeeded = value; }
            // Ignores the handler being removed and always clears the stored one.
            remove { this.controlNeeded = null; }
        }

        internal virtual ADXOfficeHostApp HostType
        {
            // Base default; each derived adapter overrides this to name its host.
            get { return ADXOfficeHostApp.ohaUnknown; }
        }

        internal object Owner
        {
            get { return this.owner; }
        }

        internal ADXAdapterManager Manager
        {
            // Every adapter returns the same static manager, so that manager is the only state
            // adapters share.
            get { return ADXAdapterManager.Manager; }
        }

        protected Control GetActiveInstance()
        {
            return this.Manager.GetActiveInstance(this.Owner);
        }

        protected object CreateInstance()
        {
            return this.Manager.CreateInstance(this.Owner, this);
        }

        protected void NewExplorer(object dispObj)
        {
            this.Manager.NewExplorer(dispObj, this.Owner);
        }

        protected void ExplorerActivate(object dispObj)
        {
            this.Manager.ExplorerActivate(dispObj, this.Owner);
        }

        protected void ExplorerClose(object dispObj)
        {
            this.Manager.ExplorerClose(dispObj, this.Owner);
        }

        protected void NewInspector(object dispObj)
        {
            this.Manager.NewInspector(dispObj, this.Owner);
        }

        protected void InspectorActivate(object dispObj)
        {
            this.Manager.InspectorActivate(dispObj, this.Owner);
        }

        protected void InspectorClose(object dispObj)
        {
            this.Manager.InspectorClose(dispObj, this.Owner);
        }
        #endregion
    };
    #endregion
}
