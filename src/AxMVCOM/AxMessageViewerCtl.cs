/*
 * Hosts an ActiveX message-viewer control, found by a fixed class id, inside Windows Forms.
 * AttachInterfaces keeps the control's COM interface in a field once AxHost has created it. Each
 * property and method here then passes its call straight to that interface. Until the field is
 * set, each member throws InvalidActiveXStateException, giving its own name and whether it was a
 * get, a set or a method call.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using AxHost = System.Windows.Forms.AxHost;

namespace AxMVCOM
{
	[DesignTimeVisible(true)]
	[AxHost.ClsidAttribute("{77aa5070-7ff3-429a-80ee-526f1606bc58}")]
	public class AxMessageViewerCtl : AxHost
	{
		/// <summary>
		/// Null until AttachInterfaces gets the interface, and stays null if that step fails; every
		/// member below checks it before forwarding.
		/// </summary>
		private MVCOM.IMessageViewerCtl ocx;

		/// <summary>
		/// The base constructor takes the same class id as the ClsidAttribute, written without
		/// braces, and AxHost uses it to create the control.
		/// </summary>
		public AxMessageViewerCtl()
			: base("77aa5070-7ff3-429a-80ee-526f1606bc58")
		{
		}

		/// <summary>
		/// Hidden from the property grid and left out of designer serialization, so the mail item
		/// can only be set in code at run time.
		/// </summary>
		[DispId(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual MVCOM.MailItem MailItem
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("MailItem", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.MailItem;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("MailItem", ActiveXInvokeKind.PropertySet);
				}
				ocx.MailItem = value;
			}
		}

		[DispId(5)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual uint AdjustedHeight
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("AdjustedHeight", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AdjustedHeight;
			}
		}

		[DispId(7)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string LocalizationStrings
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("LocalizationStrings", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LocalizationStrings;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("LocalizationStrings", ActiveXInvokeKind.PropertySet);
				}
				ocx.LocalizationStrings = value;
			}
		}

		[DispId(8)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PopupMenuVisible
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("PopupMenuVisible", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PopupMenuVisible;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("PopupMenuVisible", ActiveXInvokeKind.PropertySet);
				}
				ocx.PopupMenuVisible = value;
			}
		}

		[DispId(10)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PlainTextBody
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("PlainTextBody", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PlainTextBody;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("PlainTextBody", ActiveXInvokeKind.PropertySet);
				}
				ocx.PlainTextBody = value;
			}
		}

		[DispId(11)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool TransportHeader
		{
			get
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("TransportHeader", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.TransportHeader;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new InvalidActiveXStateException("TransportHeader", ActiveXInvokeKind.PropertySet);
				}
				ocx.TransportHeader = value;
			}
		}


		/// <summary>
		/// The flag is passed to the control unchanged; what it does with it is up to the control.
		/// </summary>
		public virtual void PrintOut(bool vWithDialog)
		{
			if (this.ocx == null)
			{
				throw new InvalidActiveXStateException("PrintOut", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.PrintOut(vWithDialog);

		}


		public virtual void Clear()
		{
			if (this.ocx == null)
			{
				throw new InvalidActiveXStateException("Clear", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Clear();

		}

		public virtual void ExportEMF(string fileName)
		{
			if (this.ocx == null)
			{
				throw new InvalidActiveXStateException("ExportEMF", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ExportEMF(fileName);

		}


		/// <summary>
		/// The browser argument is passed through as a plain object, so its type is checked only by
		/// the control.
		/// </summary>
		public virtual void PrintOutEx(bool vWithDialog, object browser)
		{
			if (this.ocx == null)
			{
				throw new InvalidActiveXStateException("PrintOutEx", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.PrintOutEx(vWithDialog, browser);

		}


		public virtual void ShowSearchDialog()
		{
			if (this.ocx == null)
			{
				throw new InvalidActiveXStateException("ShowSearchDialog", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ShowSearchDialog();

		}


		/// <summary>
		/// AxHost calls this after it creates the control. The cast sits in a try block, so if it
		/// fails the field stays null and later calls throw InvalidActiveXStateException instead of
		/// the cast error.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (MVCOM.IMessageViewerCtl)GetOcx();
			}
			catch (Exception)
			{
			}
		}
	}



}
