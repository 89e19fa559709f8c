// Stands in for the person at the device: the lines that open screens, tap and type into views, print what is shown, call the bridge and wait.
using System.Globalization;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Mitato.Mobile.Dotnet;
using Fabric.Services;
using Google.Android.Material.Snackbar;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Mobile.AndroidOS.App.Views;
using Mobile.AndroidOS.Views;

namespace Fabric.Stubs.NativeHost;

public sealed partial class Host
{
    /// <summary>A Java chooser screen on show: its choices, and the screen that asked for it.</summary>
    record Chooser(string Screen, Fragment From, List<(Guid Id, string Name, Extras Result)> Items);

    static Extras Result(params (string Key, object Value)[] values)
    {
        var extras = new Extras();
        foreach (var (key, value) in values) extras.Put(key, value);
        return extras;
    }

    List<(Guid, string, Extras)> Choices(Screen screen, Extras extras)
    {
        string Record(Employee e) => $"{e.Id}|{e.Number}|{e.FirstName}|{e.MiddleName}|{e.LastName}|{e.Suffix}";
        var employees = _data.Viewset(EmployeeId).Select(e => (e.Id, e.Name, Result(("employeeIds", new List<Guid> { e.Id }), ("employeeNames", new List<string> { Record(e) }))));
        return screen switch
        {
            Fabric.Services.Screen.LocationChooser => _data.Seed.Locations.Where(l => l.IsActive).Select(l => (l.Id, l.Name, Result(("locationId", l.Id), ("locationName", l.Name)))).ToList(),
            Fabric.Services.Screen.CostCodeChooser => (extras.HasExtra("jobsiteGuid") ? _data.CostCodesAt(extras.GetGuid("jobsiteGuid")) : _data.Seed.CostCodes.Where(c => c.IsActive).ToList())
                .Select(c => (c.Id, c.Description, Result(("costCodeId", c.Id), ("costCodeName", c.Description)))).ToList(),
            Fabric.Services.Screen.EquipmentChooser => _data.Seed.Equipment.Where(q => q.IsActive)
                .Select(q => (q.Id, q.Name, Result(("equipmentGuids", new List<Guid> { q.Id }), ("equipmentNames", new List<string> { q.Name })))).ToList(),
            Fabric.Services.Screen.EmployeeChooser => employees.ToList(),
            _ => employees.Concat(_data.Seed.Crews.Where(c => c.LeaderId == EmployeeId)
                .Select(c => (c.Id, c.Name, Result(("crewId", c.Id), ("crewName", c.Name), ("employeeIds", c.EmployeeIds))))).ToList(),
        };
    }

    /// <summary>Runs one line; false once the line is "quit".</summary>
    public bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith('#')) return true;
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var (verb, rest) = (parts[0], parts.Length > 1 ? parts[1].Trim() : "");
        try
        {
            switch (verb)
            {
                case "quit": return false;
                case "screen": OpenScreen(rest); break;
                case "tap": Tap(rest); break;
                case "type": Type(rest); break;
                case "dump": Dump(); break;
                case "bridge": CallBridge(rest); break;
                case "blazor": Blazor(rest); break;
                case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture))); break;
                default: Print($"error: unknown command {verb}"); break;
            }
        }
        catch (Exception ex)
        {
            Print($"error: {line}: {(ex.InnerException ?? ex).Message}");
        }
        Pump();
        return true;
    }

    /// <summary>screen NAME [key=value ...]: the extras a screen is opened with.</summary>
    void OpenScreen(string rest)
    {
        var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var extras = new Extras();
        foreach (var pair in parts.Skip(1).Select(p => p.Split('=', 2)))
            extras.Put(pair[0], pair.Length > 1 ? pair[1] : "");
        Open(parts[0], null, extras);
    }

    static int IdOf(string name) => ResourceTable.IdOf("id", name);

    IEnumerable<View> Shown()
    {
        var root = Top?.ContentView;
        return root == null ? Enumerable.Empty<View>() : root.Descendants().Where(v => v.IsShown);
    }

    View Find(string name)
    {
        var id = IdOf(name);
        return Shown().FirstOrDefault(v => v.Id == id) ?? throw new ArgumentException($"no view {name} is shown");
    }

    void Tap(string name)
    {
        // A shown chooser is answered straight from its item list by the choice's Guid, with no
        // row view to tap, and the result goes back to the asking fragment through the bridge's
        // dismissal call.
        if (_chooser != null && Guid.TryParse(name, out var chosen))
        {
            var (_, itemName, result) = _chooser.Items.FirstOrDefault(i => i.Id == chosen);
            if (result == null) throw new ArgumentException($"{name} is not one of the choices");
            var chooser = _chooser;
            _chooser = null;
            Print($"host: chose {itemName}");
            Bridge.InvokeViewModelScreenDismissed(chooser.From, chooser.Screen, result.ToJson());
            return;
        }
        if (_setup != null && name == "connect")
        {
            Connect();
            return;
        }
        var asking = Top?.PendingPermissionRequest != null ? Top : null;
        if (asking != null && name is "allow" or "deny")
        {
            asking.AnswerPermissionRequest(name == "allow");
            return;
        }
        var dialog = Dialog.Showing.OfType<global::Android.App.AlertDialog>().LastOrDefault();
        if (dialog != null && Enum.TryParse<DialogButtonType>(name, true, out var button))
        {
            dialog.Click(button);
            return;
        }
        var view = Find(name);
        if (!view.Enabled) throw new ArgumentException($"{name} is disabled");
        view.PerformClick();
    }

    void Type(string rest)
    {
        var parts = rest.Split(' ', 2);
        var text = parts.Length > 1 ? parts[1] : "";
        if (_setup != null && parts[0] is "setupCode" or "pin")
        {
            if (parts[0] == "pin") _setup.Pin = text; else _setup.SetupCode = text;
            return;
        }
        var view = Find(parts[0]);
        // A person can type only into an editable field, but here any other TextView simply has
        // its text set, so a line can change a label that no user could.
        if (view is EditText edit) edit.Type(text);
        else ((TextView)view).Text = text;
    }

    void Dump()
    {
        var top = Top;
        Print($"screen {(top == null ? "(none)" : ScreenName(top))}");
        foreach (var v in Shown())
        {
            var id = v.Id > 0 && ResourceTable.NameOf(v.Id) is (_, string n) ? n : null;
            var text = v is TextView t ? t.Text : null;
            if (id == null && string.IsNullOrEmpty(text)) continue;
            var state = v is CompoundButton c ? (c.Checked ? " [x]" : " [ ]") : "";
            Print($"  {id ?? "-"} {v.GetType().Name}{state}{(string.IsNullOrEmpty(text) ? "" : $" \"{text.Replace("\n", " ")}\"")}{(v.Enabled ? "" : " (disabled)")}");
        }
        foreach (var d in Dialog.Showing.OfType<global::Android.App.AlertDialog>())
            Print($"  dialog \"{d.Title}\" \"{d.Message}\"" + string.Concat(Enum.GetValues<DialogButtonType>().Where(b => d.ButtonText(b) != null).Select(b => $" [{b.ToString().ToLower()}: {d.ButtonText(b)}]")));
        if (top?.PendingPermissionRequest is { } request)
            Print($"  permission {string.Join(", ", request.Permissions.Select(p => p.Split('.').Last()))} [allow] [deny]");
        if (Snackbar.Current is Snackbar s) Print($"  snackbar \"{s.Text}\"");
        if (_setup != null)
            Print($"  setup setupCode \"{_setup.SetupCode}\" pin \"{new string('•', _setup.Pin.Length)}\" [connect]");
        if (_chooser != null)
            foreach (var (id, name, _) in _chooser.Items) Print($"  choice {id} \"{name}\"");
    }

    /// <summary>bridge METHOD ARGS: a call the Java app makes; "screen" stands for the shown fragment, "activity" for the shown activity.</summary>
    void CallBridge(string rest)
    {
        var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var methods = typeof(INativeBridge).GetMethods().Where(m => string.Equals(m.Name, args[0], StringComparison.OrdinalIgnoreCase)).ToList();
        var properties = typeof(INativeBridge).GetProperties().Where(p => string.Equals(p.Name, args[0], StringComparison.OrdinalIgnoreCase) || string.Equals("get" + p.Name, args[0], StringComparison.OrdinalIgnoreCase)).ToList();
        object result;
        if (properties.Count == 1 && args.Length == 1)
            result = properties[0].GetValue(Bridge);
        else
        {
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == args.Length - 1) ?? throw new ArgumentException($"the bridge has no {args[0]} taking {args.Length - 1} arguments");
            var values = method.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i + 1])).ToArray();
            result = method.Invoke(Bridge, values);
        }
        if (result is System.Collections.IEnumerable list and not string)
            result = string.Join(", ", list.Cast<object>());
        Print(result == null ? "ok" : $"= {result}");
    }

    object Argument(Type type, string text)
    {
        if (type == typeof(string)) return text == "null" ? null : text;
        if (type == typeof(int)) return int.Parse(text);
        if (type == typeof(bool)) return bool.Parse(text);
        // The word on the line is ignored for Fragment and Activity parameters. A Fragment
        // parameter gets the last fragment of the top FragmentActivity, or null when the top
        // screen is not one. An Activity parameter gets the top screen itself.
        if (typeof(Fragment).IsAssignableFrom(type)) return (Top as FragmentActivity)?.SupportFragmentManager.Fragments.LastOrDefault();
        if (typeof(Activity).IsAssignableFrom(type)) return Top;
        if (type == typeof(Java.Util.Date)) return JavaDate(DateTime.Parse(text, CultureInfo.InvariantCulture));
        throw new ArgumentException($"no way to give a {type.Name} from a line");
    }

    /// <summary>blazor PATH: the Java app opens a Blazor component; prints where its page is served.</summary>
    void Blazor(string path)
    {
        Bridge.PresentBlazorComponent(path, Top as FragmentActivity ?? throw new InvalidOperationException("open a screen first"));
        Pump();
        var fragment = (Top as BlazorHostActivity)?.SupportFragmentManager.Fragments.OfType<ScopedFragment>().FirstOrDefault()
            ?? throw new InvalidOperationException("the Blazor screen did not open");
        var view = Elements((fragment.DetailView as Microsoft.Maui.Controls.ContentPage)?.Content).OfType<BlazorWebView>().FirstOrDefault()
            ?? throw new InvalidOperationException("the page holds no BlazorWebView");
        var url = view.StartAsync().GetAwaiter().GetResult();
        Print($"blazor {path} {new Uri(url, path)}");
    }

    static IEnumerable<Microsoft.Maui.Controls.View> Elements(Microsoft.Maui.Controls.View view)
    {
        if (view == null) yield break;
        yield return view;
        var children = view switch
        {
            Microsoft.Maui.Controls.Layout layout => layout.Children.OfType<Microsoft.Maui.Controls.View>(),
            Microsoft.Maui.Controls.ContentView content => new[] { content.Content },
            _ => Enumerable.Empty<Microsoft.Maui.Controls.View>(),
        };
        foreach (var child in children)
            foreach (var x in Elements(child))
                yield return x;
    }
}
