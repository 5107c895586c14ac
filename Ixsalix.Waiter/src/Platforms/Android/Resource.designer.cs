#pragma warning disable 1591

namespace Ixsalix.Waiter {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.99.109")]
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f130000
			public const int chart_palettes_dark_selected = 2131886080;
			
			// aapt resource value: 0x7f130001
			public const int chart_palettes_default_dark = 2131886081;
			
			// aapt resource value: 0x7f130002
			public const int chart_palettes_default_light = 2131886082;
			
			// aapt resource value: 0x7f130003
			public const int chart_palettes_light_selected = 2131886083;
			
			// aapt resource value: 0x7f130004
			public const int image_share_filepaths = 2131886084;
			
			// aapt resource value: 0x7f130005
			public const int microsoft_maui_essentials_fileprovider_file_paths = 2131886085;
			
			// aapt resource value: 0x7f130006
			public const int standalone_badge = 2131886086;
			
			// aapt resource value: 0x7f130007
			public const int standalone_badge_gravity_bottom_end = 2131886087;
			
			// aapt resource value: 0x7f130008
			public const int standalone_badge_gravity_bottom_start = 2131886088;
			
			// aapt resource value: 0x7f130009
			public const int standalone_badge_gravity_top_start = 2131886089;
			
			// aapt resource value: 0x7f13000a
			public const int standalone_badge_offset = 2131886090;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
