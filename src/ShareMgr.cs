/*
 * Builds VoxelBusters share views and shows them through NPBinding.Sharing. The Facebook, Twitter
 * and mail methods first ask whether that service is available and do nothing when it is not.
 * Their ScreenShot variants attach a screenshot and their Image variants attach the given texture.
 * The two native share-sheet methods pass the message text with a screenshot or the given texture
 * and anchor the iOS popover at the last touch. Instances hold no state.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class ShareMgr
{
    /// <summary>
    /// The only method that forwards a completion callback; the default null means no notification.
    /// </summary>
    public void ShareNativeWithScreenShot(string msg, Sharing.SharingCompletion onCompleteSharing = null)
    {
        ShareSheet shareSheet = new ShareSheet();
        shareSheet.Text = msg;
        shareSheet.AttachScreenShot();

        //set point position for ios popover
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();

        NPBinding.Sharing.ShowView(shareSheet, onCompleteSharing);
    }

    public void ShareNativeWithImage(string msg, Texture2D texture)
    {
        ShareSheet shareSheet = new ShareSheet();
        shareSheet.Text = msg;
        shareSheet.AttachImage(texture);

        //set point position for ios popover
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();

        NPBinding.Sharing.ShowView(shareSheet);
    }

    /// <summary>
    /// Shows nothing and reports nothing when Facebook sharing is unavailable.
    /// </summary>
    public void ShareFBWithScreenShot(string msg)
    {
        if (NPBinding.Sharing.IsFBShareServiceAvailable())
        {
            FBShareComposer _shareComposer = new FBShareComposer();
            _shareComposer.Text = msg;

            _shareComposer.AttachScreenShot();

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }

    public void ShareFBWithImage(string msg, Texture2D texture)
    {
        if (NPBinding.Sharing.IsFBShareServiceAvailable())
        {
            FBShareComposer _shareComposer = new FBShareComposer();
            _shareComposer.Text = msg;

            //Attach Image
            _shareComposer.AttachImage(texture);

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }

    public void ShareTwitterWithScreenShot(string msg)
    {
        if (NPBinding.Sharing.IsTwitterShareServiceAvailable())
        {
            TwitterShareComposer _shareComposer = new TwitterShareComposer();
            _shareComposer.Text = msg;

            _shareComposer.AttachScreenShot();

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }

    /// <summary>
    /// Shows nothing when Twitter sharing is unavailable.
    /// </summary>
    public void ShareTwitterWithImage(string msg, Texture2D texture)
    {
        if (NPBinding.Sharing.IsTwitterShareServiceAvailable())
        {
            TwitterShareComposer _shareComposer = new TwitterShareComposer();
            _shareComposer.Text = msg;

            _shareComposer.AttachImage(texture);

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }

    public void ShareMailWithScreenShot(string title, string msg, string[] toRecipients)
    {
        if (NPBinding.Sharing.IsMailServiceAvailable())
        {
            MailShareComposer _shareComposer = new MailShareComposer();
            _shareComposer.Subject = title;
            _shareComposer.Body = msg;
            // IsHTMLBody false sends msg as plain text; toRecipients is passed on as given.
            _shareComposer.IsHTMLBody = false;
            _shareComposer.ToRecipients = toRecipients;

            _shareComposer.AttachScreenShot();

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }

    /// <summary>
    /// Same as the screenshot variant but attaches the supplied texture instead.
    /// </summary>
    public void ShareMailWithImage(string title, string msg, string[] toRecipients, Texture2D texture)
    {
        if (NPBinding.Sharing.IsMailServiceAvailable())
        {
            MailShareComposer _shareComposer = new MailShareComposer();
            _shareComposer.Subject = title;
            _shareComposer.Body = msg;
            _shareComposer.IsHTMLBody = false;
            _shareComposer.ToRecipients = toRecipients;

            _shareComposer.AttachImage(texture);

            NPBinding.Sharing.ShowView(_shareComposer);
        }
    }
}
