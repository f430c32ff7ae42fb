/*
 * Dialog contract: Show returns a task that yields a DialogResult, and one overload also takes a
 * caller-supplied TaskCompletionSource.
 */
using System.Threading.Tasks;

namespace Mobile.Common.Application.Interfaces
{
	public interface IDialog
    {
        Task<DialogResult> Show(DialogParams dialogParams);
        Task<DialogResult> Show(DialogParams dialogParams, TaskCompletionSource<DialogResult> completion);

        void UpdateDialog(DialogParams dialogParams);
        void DismissDialog(DialogParams dialogParams);
    }
}
