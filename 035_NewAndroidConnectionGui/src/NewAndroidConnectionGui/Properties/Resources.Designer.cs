namespace NewAndroidConnectionGui.Properties
{
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Resources;
	using System.Runtime.CompilerServices;

	[DebuggerNonUserCodeAttribute]
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				if (object.ReferenceEquals(NewAndroidConnectionGui.Properties.Resources.resourceMan, null))
				{
					resourceMan = new ResourceManager("NewAndroidConnectionGui.Properties.Resources", typeof(NewAndroidConnectionGui.Properties.Resources).Assembly);
				}
				return NewAndroidConnectionGui.Properties.Resources.resourceMan;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get
			{
				return NewAndroidConnectionGui.Properties.Resources.resourceCulture;
			}
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}
	}
}
