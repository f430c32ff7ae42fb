/*
 * Base for floating-view controllers: keeps the attached view as IFloatingView (null if it isn't
 * one) and lets subclasses raise OnViewTapped.
 */
using System;
using Mobile.Common.Application.Interfaces;

namespace BLEApp.CrossPlatform.Controller.Floating
{
	public abstract class BaseFloatingController : ViewController
	{
		public event EventHandler OnViewTapped;
		
		public IFloatingView FloatingView { get; private set; }
		
		protected void PushOnViewTapped()
		{
			OnViewTapped?.Invoke(this, EventArgs.Empty);
		}
		
		public override void OnViewAttached(IView view)
		{
			base.OnViewAttached(view);

			FloatingView =  view as IFloatingView;
		}
	}
}
