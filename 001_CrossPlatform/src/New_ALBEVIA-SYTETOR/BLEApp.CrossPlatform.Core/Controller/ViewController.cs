/*
 * Base controller for the app's screens that adds view restore, resubscription and a tracked
 * loading dialog on top of the common ViewController. Each ShowLoadingView increments an id and
 * first dismisses the loading dialogs already open, so only the newest one remains for
 * HideLoadingView to remove. ShowError and ShowInfo show a dialog with an empty title.
 */
using BLEApp.CrossPlatform.Services.Dialog;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using System;
using System.Linq;
using System.Threading.Tasks;
using Utils = Mobile.Common.Core.BaseUtils;

namespace BLEApp.CrossPlatform.Controller
{
    public class ViewController : Mobile.Common.Core.ViewController
    {
        /// <summary>
        /// Counts loading dialogs shown and wraps from int.MaxValue to 0.
        /// </summary>
        private int _currentLoadingViewId;

        public virtual void OnViewRestored(IView view)
        {
            _utils = Utils.Instance;
            _form = view;
        }

        public ViewController()
        {
            _utils = Utils.Instance;
            _currentLoadingViewId = 0;
        }

        protected void Resubscribe()
        {
            _coreEventHandlers.ForEach(x => x.SubscribeHandler());
        }

        protected virtual async Task ShowLoadingView(string text)
        {
            // Passing the current id plus one makes the check in HideLoadingView true, so every
            // loading dialog already open is dismissed, without waiting, before the new one is
            // shown.
            BeginHideLoadingView(_currentLoadingViewId + 1);
            _currentLoadingViewId = _currentLoadingViewId == int.MaxValue ? 0 : _currentLoadingViewId + 1;

            DialogParams dp = new DialogParams
            {
                Message = text,
                ActiveBackground = false,
                NegativeButton = DialogResult.None,
                PositiveButton = DialogResult.None,
                Title = string.Empty
            };
            await CreateDialog<LoadingDialog>().Show(dp, null);
        }

        private void BeginHideLoadingView(int i)
        {
            var task = HideLoadingView(i);
        }

        protected async Task HideLoadingView()
        {
            await HideLoadingView(_currentLoadingViewId);
        }

        private async Task HideLoadingView(int i)
        {
            var existing = _dialogs.Where(x => x is LoadingDialog).ToList();
            foreach (var dialog in existing)
            {
                // Dismisses every loading dialog when i is the current id or the next one, or when
                // more than one exists. Example: with current id 3, i of 2 and one dialog open,
                // the dialog stays.
                if (_currentLoadingViewId == i || _currentLoadingViewId + 1 == i || existing.Count > 1)
                {
                    Dismiss(dialog.DialogParams);
                }
            }
        }

        protected async Task ShowError(string message)
        {
            await ShowDialog(string.Empty, message);
        }

        /// <summary>
        /// Unlike ShowError, callers cannot await this.
        /// </summary>
        protected async void ShowInfo(string message)
        {
            await ShowDialog(string.Empty, message);
        }
    }

    public static class ViewConstant
    {
        public static readonly double DRAWER_MENU_TRANSITION_DURATION = 0.3f;
        public static readonly float SHADOW_SHOW_VIEW_ALPHA = 0.4f;
        public static readonly float SHADOW_DISMISS_VIEW_ALPHA = 0.0f;
    }
}
