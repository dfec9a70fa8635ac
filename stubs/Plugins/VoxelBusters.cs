// Stands in for VoxelBusters Native Plugins sharing (NPBinding): every service is available and what would be shared is printed.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static readonly NativeUI UI = new NativeUI();
		public static readonly Sharing Sharing = new Sharing();
	}

	public class NativeUI
	{
		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class Sharing
	{
		public delegate void SharingCompletion();

		public bool IsFBShareServiceAvailable() => true;
		public bool IsTwitterShareServiceAvailable() => true;
		public bool IsMailServiceAvailable() => true;

		public void ShowView(ShareView view, SharingCompletion onCompletion = null)
		{
			// The completion runs at once, where the plugin calls it only after the user closes
			// the share view.
			Debug.Log("[Share] " + view.Describe());
			onCompletion?.Invoke();
		}
	}

	// Base of the composers: the text and what is attached
	public abstract class ShareView
	{
		public string Text;
		protected string Attachment = "";

		public void AttachScreenShot() => Attachment = " +screenshot";
		public void AttachImage(Texture2D texture) => Attachment = " +image";

		public virtual string Describe() => GetType().Name + ": " + Text + Attachment;
	}

	public class ShareSheet : ShareView { }

	public class FBShareComposer : ShareView { }

	public class TwitterShareComposer : ShareView { }

	public class MailShareComposer : ShareView
	{
		public string Subject;
		public string Body;
		public bool IsHTMLBody;
		public string[] ToRecipients;

		public override string Describe()
		{
			string to = ToRecipients == null ? "" : string.Join(", ", ToRecipients);
			return $"MailShareComposer to {to}: {Subject} / {Body}{Attachment}";
		}
	}
}
