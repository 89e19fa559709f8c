/*
 * Renders a collapsible Telerik panel bar with a single panel holding the comment text, or nothing
 * when the comment is blank. The panel header is recomputed on initialization and on every expand
 * or collapse. Collapsed, it shows the localized label plus a preview of the comment. Expanded, it
 * shows only the label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using Fabric.Services;

namespace Fabric.Blazor.UI.Pages.Shared.Time;

public class TimeRecordComments : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on each rendered div, so that scoped styles for this
    /// component match markup built in code.
    /// </summary>
    private const string ScopeAttribute = "b-lln5ttehlg";

    [Parameter]
    public string? Comments { get; set; }
    private bool _isExpanded { get; set; } = false;
    /// <summary>
    /// A single placeholder item, so the panel bar renders exactly one panel.
    /// </summary>
    private readonly List<dynamic> _dummyList = new() { new object() };
    private string _commentHeader = "";
    private string _commentStaticTextLocalized = "";

    [Inject]
    private ILocalizationService? LocalizationService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Null, empty or whitespace-only comments produce no markup at all.
        if (string.IsNullOrWhiteSpace(Comments)) return;

        builder.OpenComponent<TelerikPanelBar>(0);
        builder.AddAttribute(1, "Class", "comments-panelbar");
        builder.AddAttribute(2, "Data", (IEnumerable<object>)_dummyList);
        builder.AddAttribute(3, "OnExpand", EventCallback.Factory.Create<PanelBarExpandEventArgs>(this, OnExpandHandler));
        builder.AddAttribute(4, "OnCollapse", EventCallback.Factory.Create<PanelBarCollapseEventArgs>(this, OnCollapseHandler));
        builder.AddAttribute(5, "PanelBarBindings", (RenderFragment)RenderBindings);
        builder.CloseComponent();
    }

    private void RenderBindings(RenderTreeBuilder builder)
    {
        // Header frames use sequences 8 to 11 and content frames use 13 to 16, so they stay clear
        // of the binding's own 6, 7 and 12.
        RenderFragment<object> headerTemplate = _ => b => RenderBlock(b, 8, "panelbar-header-custom", _commentHeader);
        RenderFragment<object> contentTemplate = _ => b => RenderBlock(b, 13, "comments-panelbar-content", Comments);

        builder.OpenComponent<PanelBarBinding>(6);
        builder.AddAttribute(7, "HeaderTemplate", headerTemplate);
        builder.AddAttribute(12, "ContentTemplate", contentTemplate);
        builder.CloseComponent();
    }

    private static void RenderBlock(RenderTreeBuilder builder, int sequence, string cssClass, string? text)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddAttribute(sequence + 2, ScopeAttribute);
        builder.AddContent(sequence + 3, text);
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Must run before UpdateCommentHeader, which reads this label.
        this._commentStaticTextLocalized = L("Comment", Array.Empty<object>());
        UpdateCommentHeader();
    }

    private void OnExpandHandler(PanelBarExpandEventArgs args)
    {
        _isExpanded = true;
        UpdateCommentHeader();
    }

    private void OnCollapseHandler(PanelBarCollapseEventArgs args)
    {
        _isExpanded = false;
        UpdateCommentHeader();
    }

    private void UpdateCommentHeader()
    {
        if (_isExpanded)
        {
            _commentHeader = _commentStaticTextLocalized;
            return;
        }

        // A null comment leaves the previous header unchanged.
        if (Comments == null) return;
        // For example, a 45-character comment becomes the label, ": ", its first 30 characters and
        // "...".
        if (Comments.Length > 30)
        {
            _commentHeader =  _commentStaticTextLocalized + ": " + Comments[..30] + "...";
        }
        else
        {
            _commentHeader =  _commentStaticTextLocalized + ": " + Comments;
        }
    }

    private string L(string s, params object[] args)
    {
        // The null-forgiving operator assumes injection has already set the service.
        return LocalizationService!.Localize(s, args);
    }
}
