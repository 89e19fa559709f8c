// Stands in for Telerik UI for Blazor's layout components: root, cards, stack layout, tab strip, chip, avatar, loader, animation container, media query, PDF viewer.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Telerik.Blazor.Components
{
    /// <summary>A component that renders its child content inside one element with a fixed class.</summary>
    public abstract class TelerikContainer : TelerikComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        protected abstract string Element { get; }
        protected abstract string CssClass { get; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, Element, CssClass);
            b.AddContent(4, ChildContent);
            b.CloseElement();
        }
    }

    public class TelerikRootComponent : TelerikContainer { protected override string Element => "div"; protected override string CssClass => "k-animation-container-relative telerik-blazor"; }
    public class TelerikCard : TelerikContainer { protected override string Element => "div"; protected override string CssClass => "k-card"; }
    public class CardHeader : TelerikContainer { protected override string Element => "div"; protected override string CssClass => "k-card-header"; }
    public class CardBody : TelerikContainer { protected override string Element => "div"; protected override string CssClass => "k-card-body"; }
    public class CardFooter : TelerikContainer { protected override string Element => "div"; protected override string CssClass => "k-card-footer"; }
    public class CardTitle : TelerikContainer { protected override string Element => "h5"; protected override string CssClass => "k-card-title"; }
    public class CardSubTitle : TelerikContainer { protected override string Element => "h6"; protected override string CssClass => "k-card-subtitle"; }
    public class TelerikChip : TelerikContainer { protected override string Element => "span"; protected override string CssClass => "k-chip"; }

    public class CardActions : TelerikContainer
    {
        [Parameter] public CardActionsLayout Layout { get; set; }
        protected override string Element => "div";
        protected override string CssClass => "k-card-actions k-actions-" + Layout.ToString().ToLowerInvariant();
    }

    public class TelerikAvatar : TelerikContainer
    {
        [Parameter] public AvatarType Type { get; set; }
        [Parameter] public string ThemeColor { get; set; }
        protected override string Element => "span";
        protected override string CssClass => $"k-avatar k-avatar-{Type.ToString().ToLowerInvariant()} k-avatar-solid-{ThemeColor ?? "primary"}";
    }

    public class TelerikStackLayout : TelerikComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public StackLayoutOrientation Orientation { get; set; }
        [Parameter] public string Spacing { get; set; }
        /// <summary>
        /// HorizontalAlign and VerticalAlign are accepted but never applied in this stub, unlike
        /// Telerik, which aligns the items by them.
        /// </summary>
        [Parameter] public StackLayoutHorizontalAlign HorizontalAlign { get; set; }
        [Parameter] public StackLayoutVerticalAlign VerticalAlign { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", "k-stack-layout k-" + (Orientation == StackLayoutOrientation.Vertical ? "vstack" : "hstack"));
            b.AddAttribute(4, "style", $"display:flex;flex-direction:{(Orientation == StackLayoutOrientation.Vertical ? "column" : "row")};gap:{Spacing};{Style()}");
            b.AddContent(5, ChildContent);
            b.CloseElement();
        }
    }

    public class TelerikLoader : TelerikComponentBase
    {
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public string Size { get; set; } = "md";
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public LoaderType Type { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (!Visible) return;
            OpenRoot(b, "div", $"k-loader k-loader-{Size} k-loader-{ThemeColor} k-loader-{Type.ToString().ToLowerInvariant()}");
            b.AddAttribute(4, "role", "progressbar");
            b.CloseElement();
        }
    }

    /// <summary>Shows or hides its content through ShowAsync/HideAsync.</summary>
    public class TelerikAnimationContainer : TelerikContainer
    {
        /// <summary>
        /// AnimationType and AnimationDuration are ignored here: the content simply appears or
        /// vanishes, whereas Telerik plays the chosen animation.
        /// </summary>
        [Parameter] public AnimationType AnimationType { get; set; }
        [Parameter] public int AnimationDuration { get; set; }
        [Parameter] public string ParentInlineStyle { get; set; }
        protected override string Element => "div";
        protected override string CssClass => "k-animation-container";
        private bool _shown;

        public Task ShowAsync() { _shown = true; StateHasChanged(); return Task.CompletedTask; }
        public Task HideAsync() { _shown = false; StateHasChanged(); return Task.CompletedTask; }
        public Task ToggleAsync() => _shown ? HideAsync() : ShowAsync();

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "div");
            b.AddAttribute(1, "style", ParentInlineStyle);
            if (_shown) base.BuildRenderTree(b);
            b.CloseElement();
        }
    }

    /// <summary>Asks the browser whether the media query matches and reports it through OnChange.</summary>
    public class TelerikMediaQuery : ComponentBase
    {
        [Parameter] public string Media { get; set; }
        [Parameter] public EventCallback<bool> OnChange { get; set; }
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// The match is read once after the first render, and any JS failure is swallowed; Telerik
        /// instead keeps watching and raises OnChange each time the match changes, such as on a
        /// resize.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!firstRender) return;
            try
            {
                var matches = await JS.InvokeAsync<bool>("eval", $"window.matchMedia({System.Text.Json.JsonSerializer.Serialize(Media)}).matches");
                await OnChange.InvokeAsync(matches);
            }
            catch (JSException) { }
            catch (InvalidOperationException) { }
        }
    }

    /// <summary>Shows a PDF from bytes in the browser's own viewer.</summary>
    public class TelerikPdfViewer : TelerikComponentBase
    {
        [Parameter] public byte[] Data { get; set; }

        /// <summary>
        /// The bytes go to the browser's built-in PDF embed, so Telerik's own viewer features, such
        /// as its toolbar for zoom and paging, do not exist here.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", "k-pdf-viewer");
            if (Data != null)
            {
                b.OpenElement(4, "embed");
                b.AddAttribute(5, "type", "application/pdf");
                b.AddAttribute(6, "src", "data:application/pdf;base64," + Convert.ToBase64String(Data));
                b.AddAttribute(7, "style", "width:100%;height:100%");
                b.CloseElement();
            }
            b.CloseElement();
        }
    }

    /// <summary>Tabs register with the strip, which draws their titles and shows the active tab's content.</summary>
    public class TelerikTabStrip : TelerikComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public int ActiveTabIndex { get; set; }
        [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
        [Parameter] public TabPosition TabPosition { get; set; }
        /// <summary>
        /// Scrollable has no effect in this stub, whereas Telerik adds scroll buttons when the tabs
        /// overflow.
        /// </summary>
        [Parameter] public bool Scrollable { get; set; }

        internal readonly List<TabStripTab> Tabs = new();

        internal void Register(TabStripTab tab)
        {
            if (Tabs.Contains(tab)) return;
            Tabs.Add(tab);
            StateHasChanged();
        }

        internal void Unregister(TabStripTab tab) => Tabs.Remove(tab);

        internal bool IsActive(TabStripTab tab) => Tabs.IndexOf(tab) == ActiveTabIndex;

        private async Task Select(int index)
        {
            ActiveTabIndex = index;
            await ActiveTabIndexChanged.InvokeAsync(index);
            StateHasChanged();
            foreach (var tab in Tabs) tab.Refresh();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", "k-tabstrip k-tabstrip-" + TabPosition.ToString().ToLowerInvariant());
            b.OpenElement(4, "ul");
            b.AddAttribute(5, "class", "k-tabstrip-items");
            for (var i = 0; i < Tabs.Count; i++)
            {
                var index = i;
                b.OpenElement(6, "li");
                b.AddAttribute(7, "class", "k-item" + (i == ActiveTabIndex ? " k-active" : ""));
                b.AddAttribute(8, "onclick", EventCallback.Factory.Create(this, () => Select(index)));
                b.AddContent(9, Tabs[i].Title);
                b.CloseElement();
            }
            b.CloseElement();
            b.OpenComponent<CascadingValue<TelerikTabStrip>>(10);
            b.AddComponentParameter(11, "Value", this);
            b.AddComponentParameter(12, "IsFixed", true);
            b.AddComponentParameter(13, "ChildContent", ChildContent);
            b.CloseComponent();
            b.CloseElement();
        }
    }

    public class TabStripTab : ComponentBase, IDisposable
    {
        [CascadingParameter] public TelerikTabStrip Parent { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        /// <summary>
        /// Disabled is never read in this stub, so a disabled tab's title still selects it on
        /// click; Telerik does not let a disabled tab be selected.
        /// </summary>
        [Parameter] public bool Disabled { get; set; }

        protected override void OnInitialized() => Parent?.Register(this);
        internal void Refresh() => StateHasChanged();
        public void Dispose() => Parent?.Unregister(this);

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (Parent != null && !Parent.IsActive(this)) return;
            b.OpenElement(0, "div");
            b.AddAttribute(1, "class", "k-tabstrip-content k-active");
            b.AddContent(2, ChildContent);
            b.CloseElement();
        }
    }
}
