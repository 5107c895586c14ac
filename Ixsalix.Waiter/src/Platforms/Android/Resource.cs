/*
 * Holds Android resource ID constants, grouped in nested classes by resource kind, and each nested
 * class's static constructor asks the runtime's ResourceIdManager to update ID values.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using Android.Runtime;

namespace Ixsalix.Waiter {
	public partial class Resource {
		
		public partial class Attribute {
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private so the class cannot be instantiated; it exists only as a static holder.
			/// </summary>
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f010000
			public const int abc_action_bar_embed_tabs = 2130968576;
			
			// aapt resource value: 0x7f010001
			public const int abc_config_actionMenuItemAllCaps = 2130968577;
			
			// aapt resource value: 0x7f010002
			public const int mtrl_btn_textappearance_all_caps = 2130968578;
			
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so Boolean is never instantiated.
			/// </summary>
			private Boolean() {
			}
		}
	}
}
