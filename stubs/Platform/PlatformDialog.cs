// Stands in for the Android DialogService (IDialog of 002_BLEAppDroid): records each DialogParams shown, and the user
// answers each dialog at once with what Answer gives: by default the positive button, while a loading dialog stays
// open until the app dismisses it or a caller clicks one of its buttons. Dismissing a dialog ends it with NONE.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.Common.Application.Interfaces;

namespace BLEApp.Platform
{
    public class PlatformDialog : IDialog
    {
        private readonly object _lock = new object();
        private readonly PlatformApplication _application;
        private readonly List<DialogParams> _shown = new List<DialogParams>();
        private readonly Dictionary<DialogParams, TaskCompletionSource<DialogResult>> _open = new Dictionary<DialogParams, TaskCompletionSource<DialogResult>>();

        public PlatformDialog(PlatformApplication application)
        {
            _application = application;
        }

        // The button the user clicks on a dialog as it is shown; null leaves the dialog open
        public Func<DialogParams, DialogResult?> Answer { get; set; } = dialogParams => dialogParams.ShowLoading ? null : dialogParams.PositiveButton;

        // For the program and the tests: a dialog was shown, or its message changed
        public event EventHandler<DialogParams> OnDialogShown;
        public event EventHandler<DialogParams> OnDialogUpdated;

        // Every dialog shown, oldest first
        public List<DialogParams> Shown
        {
            get
            {
                lock (_lock)
                {
                    return _shown.ToList();
                }
            }
        }

        public List<DialogParams> Open
        {
            get
            {
                lock (_lock)
                {
                    return _open.Keys.ToList();
                }
            }
        }

        public async Task<DialogResult> Show(DialogParams dialogParams)
        {
            if (!_application.IsForeground)
            {
                return DialogResult.NONE;
            }

            return await Show(dialogParams, new TaskCompletionSource<DialogResult>());
        }

        public Task<DialogResult> Show(DialogParams dialogParams, TaskCompletionSource<DialogResult> completion)
        {
            lock (_lock)
            {
                _shown.Add(dialogParams);
                _open[dialogParams] = completion;
            }

            OnDialogShown?.Invoke(this, dialogParams);

            var answer = Answer(dialogParams);
            if (answer.HasValue)
            {
                Click(dialogParams, answer.Value);
            }

            return completion.Task;
        }

        public void UpdateDialog(DialogParams dialogParams)
        {
            if (Open.Contains(dialogParams))
            {
                OnDialogUpdated?.Invoke(this, dialogParams);
            }
        }

        public void DismissDialog(DialogParams dialogParams)
        {
            Click(dialogParams, DialogResult.NONE);
        }

        // The user clicks the button that gives the result on an open dialog, which closes it
        public void Click(DialogParams dialogParams, DialogResult result)
        {
            TaskCompletionSource<DialogResult> completion;

            lock (_lock)
            {
                if (!_open.TryGetValue(dialogParams, out completion))
                {
                    return;
                }

                _open.Remove(dialogParams);
            }

            completion.TrySetResult(result);
        }
    }
}
