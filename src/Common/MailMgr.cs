/*
 * Wraps e-mail actions in ConnectionMgr.SafeRun coroutines started on the Persistent instance.
 * SendMail reports a result through an optional callback, and PopupMail opens the device mail
 * client addressed to the configured developer address.
 */
using System;
using System.ComponentModel;
using DataClass;
using UnityEngine;

namespace Common
{
    public class MailMgr
    {
        Action<bool> _onComplete;

        public void SendMail(string from, string subject, string body, Action<bool> onComplete = null)
        {
            Persistent.Instance.StartCoroutine(ConnectionMgr.SafeRun(
                    () =>
                {
                    SendMailUnsafe(from, subject, body, onComplete);
                },
                () =>
                {
                }));
        }

        void SendMailUnsafe(string from, string subject, string body, Action<bool> onComplete = null)
        {
            // Reports false to the callback when one is given; the from, subject and body are not
            // used.
            if (null != onComplete) onComplete(false);
        }

        void SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var isSuccess = false;
            var userstate = e.UserState;

            // A cancelled send and a failed send both leave isSuccess false; only a send with no
            // error counts as success.
            if (e.Cancelled)
            {
                // 메일을 보냈지만 앱을 빠져나갔음.
            }
            else
            {
                if (null != e.Error)
                {
                    // 보낼때 에러발생.
                }
                else
                {
                    isSuccess = true;
                }
            }

            if (null != _onComplete)
            {
                _onComplete(isSuccess);
                // Cleared after the call so the same callback never fires twice.
                _onComplete = null;
            }
        }

        public void PopupMail()
        {
            Persistent.Instance.StartCoroutine(ConnectionMgr.SafeRun(
                    PopupMailUnsafe,
                    () =>
                {
                    Toaster.Toast("UI_NetworkDisconnected");
                }));
        }

        public void PopupMailUnsafe()
        {
            var mailAddress = Persistent.CommonConfigData.DevMailAddress;
            // Any exception from opening the mailto link is swallowed, so the caller never sees
            // it.
            try
            {
                Application.OpenURL("mailto:" + mailAddress);
            }
            catch (Exception)
            { }
        }
    }
}
