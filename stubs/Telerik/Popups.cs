// Stands in for Telerik UI for Blazor's window, dialog and notification: they open, close and show messages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    /// <summary>A popup shown while Visible is true; closing it reports false through VisibleChanged.</summary>
    public abstract class PopupBase : TelerikComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public string Title { get; set; }

        protected async Task Close()
        {
            Visible = false;
            await VisibleChanged.InvokeAsync(false);
            StateHasChanged();
        }

        protected void RenderCloseButton(RenderTreeBuilder b, int seq)
        {
            b.OpenElement(seq, "button");
            b.AddAttribute(seq + 1, "type", "button");
            b.AddAttribute(seq + 2, "class", "k-button k-window-close");
            b.AddAttribute(seq + 3, "onclick", EventCallback.Factory.Create(this, Close));
            b.AddContent(seq + 4, "×");
            b.CloseElement();
        }
    }

    /// <summary>
    /// This window cannot be dragged or resized as Telerik's can, and only the Maximized state
    /// changes how it draws.
    /// </summary>
    public class TelerikWindow : PopupBase
    {
        [Parameter] public bool Modal { get; set; }
        [Parameter] public WindowState State { get; set; }
        [Parameter] public EventCallback<WindowState> StateChanged { get; set; }
        [Parameter] public string Size { get; set; }
        [Parameter] public RenderFragment WindowTitle { get; set; }
        [Parameter] public RenderFragment WindowActions { get; set; }
        [Parameter] public RenderFragment WindowContent { get; set; }

        internal async Task Maximize()
        {
            State = State == WindowState.Maximized ? WindowState.Default : WindowState.Maximized;
            await StateChanged.InvokeAsync(State);
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (!Visible) return;
            if (Modal)
            {
                b.OpenElement(0, "div");
                b.AddAttribute(1, "class", "k-overlay");
                b.CloseElement();
            }
            b.OpenElement(2, "div");
            b.AddMultipleAttributes(3, AdditionalAttributes);
            b.AddAttribute(4, "class", Css($"k-window k-window-{Size ?? "md"}" + (State == WindowState.Maximized ? " k-window-maximized" : "")));
            b.AddAttribute(5, "style", State == WindowState.Maximized ? "position:fixed;inset:0;" : Style());
            b.AddAttribute(6, "role", "dialog");
            b.OpenElement(7, "div");
            b.AddAttribute(8, "class", "k-window-titlebar");
            b.OpenElement(9, "span");
            b.AddAttribute(10, "class", "k-window-title");
            b.AddContent(11, Title);
            b.AddContent(12, WindowTitle);
            b.CloseElement();
            b.OpenElement(13, "div");
            b.AddAttribute(14, "class", "k-window-titlebar-actions");
            b.OpenComponent<CascadingValue<TelerikWindow>>(15);
            b.AddComponentParameter(16, "Value", this);
            b.AddComponentParameter(17, "IsFixed", true);
            b.AddComponentParameter(18, "ChildContent", WindowActions);
            b.CloseComponent();
            b.CloseElement();
            b.CloseElement();
            b.OpenElement(19, "div");
            b.AddAttribute(20, "class", "k-window-content");
            b.AddContent(21, WindowContent);
            b.CloseElement();
            b.CloseElement();
        }
    }

    public class WindowAction : ComponentBase
    {
        [CascadingParameter] public TelerikWindow Window { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public bool Hidden { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (Hidden || Window == null) return;
            b.OpenElement(0, "button");
            b.AddAttribute(1, "type", "button");
            b.AddAttribute(2, "class", "k-button k-window-action-" + Name?.ToLowerInvariant());
            // Only Maximize gets a click handler here; Close and Minimize draw a button that does
            // nothing, whereas Telerik's built-in Close hides the window and Minimize collapses
            // it.
            if (Name == "Maximize") b.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, Window.Maximize));
            b.AddContent(4, Name == "Maximize" ? "□" : Name);
            b.CloseElement();
        }
    }

    public class TelerikDialog : PopupBase
    {
        [Parameter] public RenderFragment DialogContent { get; set; }
        [Parameter] public RenderFragment DialogButtons { get; set; }
        [Parameter] public bool ShowCloseButton { get; set; } = true;
        [Parameter] public bool CloseOnOverlayClick { get; set; }
        /// <summary>
        /// FocusedElementSelector is never used, so no element gets focus when the dialog opens,
        /// unlike Telerik.
        /// </summary>
        [Parameter] public string FocusedElementSelector { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (!Visible) return;
            b.OpenElement(0, "div");
            b.AddAttribute(1, "class", "k-overlay");
            if (CloseOnOverlayClick) b.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, Close));
            b.CloseElement();
            b.OpenElement(3, "div");
            b.AddMultipleAttributes(4, AdditionalAttributes);
            b.AddAttribute(5, "class", Css("k-dialog k-window"));
            b.AddAttribute(6, "style", Style());
            b.AddAttribute(7, "role", "dialog");
            if (Title != null || ShowCloseButton)
            {
                b.OpenElement(8, "div");
                b.AddAttribute(9, "class", "k-window-titlebar");
                b.AddContent(10, Title);
                if (ShowCloseButton) RenderCloseButton(b, 11);
                b.CloseElement();
            }
            b.OpenElement(20, "div");
            b.AddAttribute(21, "class", "k-window-content");
            b.AddContent(22, DialogContent);
            b.CloseElement();
            if (DialogButtons != null)
            {
                b.OpenElement(23, "div");
                b.AddAttribute(24, "class", "k-actions");
                b.AddContent(25, DialogButtons);
                b.CloseElement();
            }
            b.CloseElement();
        }
    }

    /// <summary>Toasts: Show adds a message, which closes on its button or after CloseAfter milliseconds.</summary>
    public class TelerikNotification : TelerikComponentBase
    {
        [Parameter] public NotificationHorizontalPosition HorizontalPosition { get; set; }
        [Parameter] public NotificationVerticalPosition VerticalPosition { get; set; }

        private readonly List<NotificationModel> _shown = new();

        /// <summary>The messages showing now.</summary>
        public IReadOnlyList<NotificationModel> Shown => _shown;

        public void Show(NotificationModel model)
        {
            _shown.Add(model);
            InvokeAsync(StateHasChanged);
            if (model.CloseAfter > 0)
                _ = Task.Delay(model.CloseAfter).ContinueWith(_ => InvokeAsync(() => Hide(model)));
        }

        public void Hide(NotificationModel model)
        {
            if (_shown.Remove(model)) StateHasChanged();
        }

        public void HideAll()
        {
            _shown.Clear();
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", $"k-notification-group k-pos-{VerticalPosition.ToString().ToLowerInvariant()}-{HorizontalPosition.ToString().ToLowerInvariant()}");
            foreach (var model in _shown)
            {
                b.OpenElement(4, "div");
                b.SetKey(model);
                b.AddAttribute(5, "class", $"k-notification k-notification-{model.ThemeColor}");
                b.AddAttribute(6, "role", "alert");
                b.OpenElement(7, "span");
                b.AddAttribute(8, "class", "k-notification-content");
                b.AddContent(9, model.Text);
                b.CloseElement();
                // A close button is drawn for every message, while Telerik leaves it out when the
                // model's Closable is false.
                b.OpenElement(10, "button");
                b.AddAttribute(11, "type", "button");
                b.AddAttribute(12, "class", "k-notification-close");
                b.AddAttribute(13, "onclick", EventCallback.Factory.Create(this, () => Hide(model)));
                b.AddContent(14, "×");
                b.CloseElement();
                b.CloseElement();
            }
            b.CloseElement();
        }
    }
}
