/*
 * Casts a signal's positional arguments to typed properties: slot 0 to Variant, slot 1 to string
 * array.
 */
using GLib;

namespace GLib 
{
	public class GPropertiesChangedArgs : SignalArgs 
	{
		public GLib.Variant ChangedProperties{
			get{
				return ((GLib.Variant)(Args [0]));
			}
		}
		
		public string[] InvalidatedProperties{
			get{
				return ((string[])(Args [1]));
			}
		}
	}
}
