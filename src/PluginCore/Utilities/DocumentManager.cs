/*
 * Delegate for handlers receiving a sender and an untyped message object.
 */
using System.Windows.Forms;

namespace PluginCore.Utilities
{
	public delegate void NewInstanceMessageEventHandler(object sender, object message);
}
