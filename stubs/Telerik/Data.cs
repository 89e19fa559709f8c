// Stands in for Telerik UI for Blazor's list view and panel bar: items render through templates, lists page, panels expand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    public class TelerikListView<TData> : TelerikComponentBase
    {
        [Parameter] public IEnumerable<TData> Data { get; set; }
        [Parameter] public RenderFragment<TData> Template { get; set; }
        [Parameter] public RenderFragment<TData> ItemTemplate { get; set; }
        [Parameter] public RenderFragment HeaderTemplate { get; set; }
        [Parameter] public bool Pageable { get; set; }
        [Parameter] public int PageSize { get; set; } = 10;
        [Parameter] public int Page { get; set; } = 1;
        [Parameter] public EventCallback<int> PageChanged { get; set; }

        private async Task GoTo(int page)
        {
            Page = page;
            await PageChanged.InvokeAsync(page);
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            var all = Data?.ToList() ?? new List<TData>();
            var pages = Pageable && PageSize > 0 ? Math.Max(1, (all.Count + PageSize - 1) / PageSize) : 1;
            var page = Math.Clamp(Page, 1, pages);
            var items = Pageable ? all.Skip((page - 1) * PageSize).Take(PageSize) : all;
            var template = Template ?? ItemTemplate;

            OpenRoot(b, "div", "k-listview");
            if (HeaderTemplate != null)
            {
                b.OpenElement(4, "div");
                b.AddAttribute(5, "class", "k-listview-header");
                b.AddContent(6, HeaderTemplate);
                b.CloseElement();
            }
            b.OpenElement(7, "div");
            b.AddAttribute(8, "class", "k-listview-content");
            foreach (var item in items)
            {
                b.OpenElement(9, "div");
                b.AddAttribute(10, "class", "k-listview-item");
                if (template != null) b.AddContent(11, template, item);
                else b.AddContent(12, item?.ToString());
                b.CloseElement();
            }
            b.CloseElement();
            if (Pageable && pages > 1)
            {
                b.OpenElement(13, "div");
                b.AddAttribute(14, "class", "k-pager");
                for (var p = 1; p <= pages; p++)
                {
                    var target = p;
                    b.OpenElement(15, "button");
                    b.AddAttribute(16, "type", "button");
                    b.AddAttribute(17, "class", "k-button k-pager-nav" + (p == page ? " k-selected" : ""));
                    b.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => GoTo(target)));
                    b.AddContent(19, p);
                    b.CloseElement();
                }
                b.CloseElement();
            }
            b.CloseElement();
        }
    }

    /// <summary>Registers its templates with the panel bar it sits in.</summary>
    public class PanelBarBinding : ComponentBase
    {
        [CascadingParameter] public TelerikPanelBar PanelBar { get; set; }
        [Parameter] public RenderFragment<object> HeaderTemplate { get; set; }
        [Parameter] public RenderFragment<object> ContentTemplate { get; set; }
        [Parameter] public string ItemsField { get; set; }
        [Parameter] public string TextField { get; set; }
        [Parameter] public int? Level { get; set; }

        protected override void OnParametersSet() => PanelBar?.Register(this);
    }

    /// <summary>One panel per data item: the header toggles it, the content shows while it is expanded.</summary>
    public class TelerikPanelBar : TelerikComponentBase
    {
        [Parameter] public IEnumerable<object> Data { get; set; }
        /// <summary>
        /// Only the top level of Data is shown here: a binding's ItemsField and Level are ignored,
        /// and the first non-null template or TextField found in any binding applies to every
        /// panel. The library reads child items through ItemsField and matches each binding to its
        /// Level.
        /// </summary>
        [Parameter] public RenderFragment PanelBarBindings { get; set; }
        [Parameter] public IEnumerable<object> ExpandedItems { get; set; }
        [Parameter] public EventCallback<IEnumerable<object>> ExpandedItemsChanged { get; set; }
        [Parameter] public EventCallback<PanelBarExpandEventArgs> OnExpand { get; set; }
        [Parameter] public EventCallback<PanelBarCollapseEventArgs> OnCollapse { get; set; }
        [Parameter] public Action<PanelBarItemRenderEventArgs> OnItemRender { get; set; }

        private readonly List<PanelBarBinding> _bindings = new();
        private List<object> _expanded = new();

        internal void Register(PanelBarBinding binding)
        {
            if (_bindings.Contains(binding)) return;
            _bindings.Add(binding);
            StateHasChanged();
        }

        public void Rebind() => StateHasChanged();

        protected override void OnParametersSet()
        {
            if (ExpandedItems != null) _expanded = ExpandedItems.ToList();
        }

        private async Task Toggle(object item)
        {
            if (_expanded.Contains(item))
            {
                _expanded.Remove(item);
                await OnCollapse.InvokeAsync(new PanelBarCollapseEventArgs { Item = item });
            }
            else
            {
                _expanded.Add(item);
                await OnExpand.InvokeAsync(new PanelBarExpandEventArgs { Item = item });
            }
            await ExpandedItemsChanged.InvokeAsync(_expanded.ToList());
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            var header = _bindings.Select(x => x.HeaderTemplate).FirstOrDefault(x => x != null);
            var content = _bindings.Select(x => x.ContentTemplate).FirstOrDefault(x => x != null);
            var textField = _bindings.Select(x => x.TextField).FirstOrDefault(x => x != null) ?? "Text";

            b.OpenComponent<CascadingValue<TelerikPanelBar>>(0);
            b.AddComponentParameter(1, "Value", this);
            b.AddComponentParameter(2, "IsFixed", true);
            b.AddComponentParameter(3, "ChildContent", PanelBarBindings);
            b.CloseComponent();

            OpenRoot(b, "ul", "k-panelbar");
            foreach (var item in Data ?? Enumerable.Empty<object>())
            {
                var args = new PanelBarItemRenderEventArgs { Item = item };
                OnItemRender?.Invoke(args);
                var expanded = _expanded.Contains(item);
                b.OpenElement(4, "li");
                b.AddAttribute(5, "class", "k-panelbar-item" + (expanded ? " k-expanded" : "") + (args.Class != null ? " " + args.Class : ""));
                b.OpenElement(6, "span");
                b.AddAttribute(7, "class", "k-link k-panelbar-header");
                b.AddAttribute(8, "onclick", EventCallback.Factory.Create(this, () => Toggle(item)));
                if (header != null) b.AddContent(9, header, item);
                else b.AddContent(10, Fields.Get(item, textField)?.ToString());
                b.CloseElement();
                if (expanded && content != null)
                {
                    b.OpenElement(11, "div");
                    b.AddAttribute(12, "class", "k-panelbar-content");
                    b.AddContent(13, content, item);
                    b.CloseElement();
                }
                b.CloseElement();
            }
            b.CloseElement();
        }
    }
}
