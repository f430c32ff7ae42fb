/*
 * Shows Android alert dialogs built from DialogParams and turns a button tap or a cancel into an
 * awaitable DialogResult. Show builds the dialog on the current activity, records it in _dialogs
 * under its params, posts the display to the UI thread and returns the completion task. The async
 * overload awaits that task and then drops the entry. UpdateDialog and DismissDialog find a dialog
 * by the same params key. OnCancelListener completes the task with None when the dialog is
 * cancelled.
 */
using System;
using Android.App;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Resources;
using System.Collections.Generic;

namespace BLEApp.Droid.AppAdapter
{
    public class DialogService : IDialog
    {
        /// <summary>
        /// Created once when the class is first used; with the private constructor, every caller
        /// shares this one instance and its dialog map.
        /// </summary>
        private static readonly IDialog instance = new DialogService();
        private Dictionary<DialogParams, AlertDialog> _dialogs;

        private DialogService()
        {
            _dialogs = new Dictionary<DialogParams, AlertDialog>();
        }

        public static IDialog Instance { get { return instance; } }

        public async Task<DialogResult> Show(DialogParams dialogParams)
        {
            // When the app is in the background, no dialog is built and the caller gets None at
            // once.
            if (!BLEApplication.Instance.IsForeground)
            {
                return DialogResult.None;
            }

            var dialogTCS = new TaskCompletionSource<DialogResult>();
            var result = await Show(dialogParams, dialogTCS);
            // Removal happens only after a result arrives, so UpdateDialog and DismissDialog can
            // reach the dialog while it is open.
            _dialogs.Remove(dialogParams);

            return result;
        }

        public Task<DialogResult> Show(DialogParams dialogParams, TaskCompletionSource<DialogResult> completion)
        {
            var currentActivity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(currentActivity, Resource.Style.Theme_AppCompat_Light_Dialog_Alert);
            builder.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
            builder.SetTitle(dialogParams.Title);

            // Stays 0 for any Icon value not matched below, which sends the code to the branch
            // that passes null to SetIcon.
            int drawableIconID = 0;

            switch (dialogParams.Icon)
            {
                case DialogParams.DialogIcon.INFO:
                    drawableIconID = Android.Resource.Drawable.IcDialogInfo;
                    break;
                case DialogParams.DialogIcon.ALERT:
                    drawableIconID = Android.Resource.Drawable.IcDialogAlert;
                    break;
                case DialogParams.DialogIcon.CAUTION:
                    drawableIconID = Android.Resource.Drawable.IcDialogDialer;
                    break;
            }

            if (drawableIconID != 0)
            {
                builder.SetIcon(drawableIconID);
            }
            else
            {
                builder.SetIcon(null);
            }

            // A loading dialog shows its text in the inflated layout instead, so it never gets a
            // plain message as well.
            if (!dialogParams.ShowLoading)
            {
                builder.SetMessage(dialogParams.Message);
            }

            if (dialogParams.ShowLoading)
            {
                // The txtLoading view inflated here is the one UpdateDialog later looks up to
                // change the text.
                var loading = currentActivity.LayoutInflater.Inflate(Resource.Layout.Loading, null);
                loading.FindViewById<TextView>(Resource.Id.txtLoading).Text = dialogParams.Message;
                builder.SetView(loading);
            }

            // A cancelable dialog can be closed without a button, which fires OnCancelListener and
            // yields None.
            if (dialogParams.ActiveBackground)
            {
                builder.SetCancelable(true);
            }
            else
            {
                builder.SetCancelable(false);
            }

            // A slot set to None gets empty text. TrySetResult keeps only the first outcome if
            // several events fire.
            builder.SetPositiveButton(dialogParams.PositiveButton != DialogResult.None ? ResourceProvider.GetDialogButtonText(dialogParams.PositiveButton) : string.Empty, (senderAlert, args) =>
            {
                completion.TrySetResult(dialogParams.PositiveButton);
            });
            builder.SetNegativeButton(dialogParams.NegativeButton != DialogResult.None ? ResourceProvider.GetDialogButtonText(dialogParams.NegativeButton) : string.Empty, (senderAlert, args) =>
            {
                completion.TrySetResult(dialogParams.NegativeButton);
            });
            builder.SetNeutralButton(dialogParams.NeutralButton != DialogResult.None ? ResourceProvider.GetDialogButtonText(dialogParams.NeutralButton) : string.Empty, (senderAlert, args) =>
            {
                completion.TrySetResult(dialogParams.NeutralButton);
            });
            builder.SetOnCancelListener(new OnCancelListener(completion));

            var dialog = builder.Create();
            // Add throws if an equal key is already present, so one params key can hold only one
            // dialog at a time.
            _dialogs.Add(dialogParams, dialog);

            ((Activity)BLEApplication.Instance.CurrentActivity).RunOnUiThread(() => dialog.Show());

            // Returns before the dialog appears; the task completes later from a button or cancel
            // callback.
            return completion.Task;
        }

        public void UpdateDialog(DialogParams dialogParams)
        {
            if (_dialogs != null && _dialogs.ContainsKey(dialogParams))
            {
                var dialog = _dialogs[dialogParams];
                // Returns null for dialogs built without the loading layout, and then no update is
                // made.
                var messageTextView = dialog.FindViewById<TextView>(Resource.Id.txtLoading);
                if (messageTextView != null)
                {
                    ((Activity)BLEApplication.Instance.CurrentActivity).RunOnUiThread(() =>
                    {
                        messageTextView.Text = dialogParams.Message;
                    });
                }
            }
        }
        public void DismissDialog(DialogParams dialogParams)
        {
            if (_dialogs != null && _dialogs.ContainsKey(dialogParams))
            {
                var dialog = _dialogs[dialogParams];
                ((Activity)BLEApplication.Instance.CurrentActivity).RunOnUiThread(() =>
                {
                    // The check runs on the UI thread just before Dismiss, so a dialog already
                    // closed is left alone.
                    if (dialog.IsShowing)
                    {
                        dialog.Dismiss();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Bridges the Java cancel callback to the TaskCompletionSource that Show returned.
    /// </summary>
    class OnCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        readonly TaskCompletionSource<DialogResult> _dialogTCS;

        public OnCancelListener(TaskCompletionSource<DialogResult> dialogTCS)
        {
            this._dialogTCS = dialogTCS;
        }

        public void OnCancel(IDialogInterface dialog)
        {
            // Does nothing if a button already completed the task.
            _dialogTCS.TrySetResult(DialogResult.None);
        }
    }
}
