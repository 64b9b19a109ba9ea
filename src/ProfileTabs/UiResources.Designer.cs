namespace ProfileTabs {
	using App.Strings;

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class UiResources {
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal UiResources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager Resources
		{
			get
			{
				if ((object.ReferenceEquals(resourceMan, null))) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("A.C", typeof(UiResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap BackgroundBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString159(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap ButtonBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString160(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap ToolbarBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString161(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap CheckedBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString162(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap DisabledBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString163(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap FolderBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString164(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap HeaderBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString165(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap IconBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString166(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap LogoBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString167(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap OverlayBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString168(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap PanelBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString169(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap SplashBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString170(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Bitmap TabBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString171(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static string WelcomeText()
		{
			return Resources.GetString(StringTable.DecodedString172(), resourceCulture);
		}

		internal static global::System.Drawing.Icon AppIcon()
		{
			object obj = Resources.GetObject(StringTable.DecodedString173(), resourceCulture);
			return ((global::System.Drawing.Icon)(obj));
		}

		internal static global::System.Drawing.Bitmap StatusBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString174(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}

		internal static global::System.Drawing.Icon TrayIcon()
		{
			object obj = Resources.GetObject(StringTable.DecodedString175(), resourceCulture);
			return ((global::System.Drawing.Icon)(obj));
		}

		internal static string FooterText()
		{
			return Resources.GetString(StringTable.DecodedString176(), resourceCulture);
		}

		internal static string TitleText()
		{
			return Resources.GetString(StringTable.DecodedString177(), resourceCulture);
		}

		internal static global::System.Drawing.Bitmap WarningBitmap()
		{
			object obj = Resources.GetObject(StringTable.DecodedString178(), resourceCulture);
			return ((global::System.Drawing.Bitmap)(obj));
		}
	}
}
