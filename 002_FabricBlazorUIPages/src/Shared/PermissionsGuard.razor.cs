/*
 * Renders its child content only when the current user passes the permission check, otherwise a
 * localized notice. The check runs once in OnInitialized from the All and Any lists and is stored
 * in HasPermission, which BuildRenderTree reads.
 */
using System;
using System.Collections.Generic;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Fabric.Blazor.UI.Pages.Shared;

public partial class PermissionsGuard : ComponentBase
{
    [Inject] private IUserPermissionService UserPermissionService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
    [Parameter] public List<UserPermissions> All { get; set; } = [];
    [Parameter] public List<UserPermissions> Any { get; set; } = [];
    private bool HasPermission { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returns early so the child content is never rendered on a failed check.
        if (!HasPermission)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "no-internet");
            builder.AddContent(2, L("You do not have permissions to view this page."));
            builder.CloseElement();
            return;
        }

        builder.AddContent(3, ChildContent);
    }

    protected override void OnInitialized()
    {
        // All and Any are exclusive: supplying both logs an error and fails the check.
        if (All.Count > 0 && Any.Count > 0)
        {
            Console.Error.WriteLine(
                "You cannot use both All and Any at the same time. Permissions defaulting to false"
            );
            HasPermission = false;
            return;
        }

        // With no permissions listed the content is shown.
        if (All.Count == 0 && Any.Count == 0)
        {
            HasPermission = true;
            return;
        }
        
        // A non-empty All list is checked with HasAll, a non-empty Any list with HasAny.
        if (All.Count > 0)
        {
            HasPermission = UserPermissionService.HasAll(All);
            return;
        }

        if (Any.Count > 0)
        {
            HasPermission = UserPermissionService.HasAny(Any);
            return;
        }

        HasPermission = false;
    }
    
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
}
