/*
 * Provides an in-game text shell that browses live objects through reflection. Init sets the
 * starting object to the context's rationale or a global fallback and seeds a welcome banner. Each
 * ProcessFrame redraws the whole layer from the output buffer and the current input, then hands
 * the frame's key to SendKey. SendKey edits the input line, walks the command history or scrolls,
 * and on Enter passes the line to ProcessCommand, which dispatches to handlers that read members
 * of currentContext. Navigation pushes the previous object on contextStack and extends
 * currentPath, and GoBack undoes both; handlers report through AddOutput, which caps the buffer
 * and snaps the view to the bottom.
 */
using StepBack.EntityTemplateFactory;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoonSharp.Interpreter;
using static StepBack.Rendering.BoxFactory;
using System.Drawing;
using System.Numerics;
using static StepBack.WorldEmulator.OperationContext;
using System.Security.Policy;
using NAudio.Wave;
using StepBack.Rendering.Sound;
using StepBack.Models;

namespace StepBack.ActionFactories.Microprograms;

class MP_Console : RootMicroprogram
{
    bool _isExecuting = false;

    OperationContext? ocx = null; ScenePackage? scene = null;

    Raster? localRaster = null; CharLayer? WorkLayer = null;

    public override int boxSizeX => 100;
    public override int boxSizeY => 24;
    public override bool isExecuting => _isExecuting;
    /// <summary>
    /// Fixed screen offset of the console box.
    /// </summary>
    public override Point? location => new Point(8, 1);

    // Console state
    private string currentInput = "";
    /// <summary>
    /// Scrollback buffer, oldest first, capped at maxOutputLines by AddOutput.
    /// </summary>
    private List<string> outputLines = new();
    private List<string> commandHistory = new();
    /// <summary>
    /// -1 means the user is not browsing history; otherwise this is the index of the entry
    /// currently shown in the input.
    /// </summary>
    private int historyIndex = -1;
    /// <summary>
    /// Added to the first visible index in ProcessFrame; every AddOutput resets it to 0.
    /// </summary>
    private int scrollOffset = 0;

    // Reflection state
    private object? currentContext = null;
    /// <summary>
    /// Holds the object left by each successful cd so GoBack can restore it; its depth matches the
    /// number of segments added to currentPath.
    /// </summary>
    private Stack<object?> contextStack = new();
    /// <summary>
    /// Starts at "/" and cd appends "/" plus the member's declared name. From the root, entering a
    /// member named Foo gives "//Foo".
    /// </summary>
    private string currentPath = "/";

    private const int maxOutputLines = 100;
    private const int displayLines = 20;

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx; scene = pck; _isExecuting = true;

        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer(-1, -1);

        // Initialize with the default context
        currentContext = _ocx.ctx_Rationale ?? SB.Rationale;

        // Welcome message
        AddOutput("StepBack Engine Shell v128");
        AddOutput("Type 'help' for available commands");
        AddOutput("");
    }

    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // Once the execution context carries a result, the console stops and returns the last
        // drawn raster without reading input; this reads the ocx parameter, not the field.
        if (isExecuting && ocx.ctx_ExecutionContext!.result != null)
        {
            _isExecuting = false;
            return WorkLayer!.GetRaster();
        }

        if (isExecuting)
        {
            // Blanking the whole layer first means the redraw below leaves no stale text behind
            // from longer earlier lines.
            WorkLayer!.FillLayer(' ');

            // Draw header
            WorkLayer.WriteText($"StepBack Console [{currentPath}]", 2, 1, false);
            WorkLayer.WriteText(new string('─', boxSizeX - 4), 2, 2, false);

            // Display output lines
            int startY = 3;
            // With boxSizeY 24 and startY 3 this is min(20, 19) = 19 rows, which keeps row 22 free
            // for the prompt.
            int visibleLines = Math.Min(displayLines, boxSizeY - 2 - startY);
            int totalLines = outputLines.Count;

            // Calculate visible range based on scroll
            int startIdx = Math.Max(0, totalLines - visibleLines + scrollOffset);
            // Example: with 50 lines and offset 0, startIdx is 31 and endIdx 50, so indices 31 to
            // 49 are shown. With fewer lines than the window, startIdx clamps to 0.
            int endIdx = Math.Min(totalLines, startIdx + visibleLines);

            for (int i = startIdx; i < endIdx; i++)
            {
                int displayY = startY + (i - startIdx);
                // Keeps output above the prompt row at boxSizeY - 2.
                if (displayY < boxSizeY - 2)
                {
                    string line = outputLines[i];
                    // Truncate long lines
                    if (line.Length > boxSizeX - 4)
                        line = line.Substring(0, boxSizeX - 4);
                    // Lines longer than boxSizeX - 4 (96) columns have been cut to fit between the
                    // two-column margins.
                    WorkLayer.WriteText(line, 2, displayY, false);
                }
            }

            // Input line
            string prompt = $"> {currentInput}_";
            // The trailing underscore serves as a cursor after the typed text.
            WorkLayer.WriteText(prompt, 2, boxSizeY - 2, false);

            // Input is handled after drawing, so a key's effect shows on the next frame.
            SendKey(scene);
        }

        return WorkLayer!.GetRaster();
    }

    public override void SendKey(ScenePackage scene)
    {
        // fn_input is nullable; a null key lands in default, where HasValue stops it, and is then
        // cleared below.
        switch (scene.fn_input)
        {
            case ConsoleKey.Enter:
                // Enter always clears the input and leaves history browsing, even for blank lines,
                // which ProcessCommand ignores.
                ProcessCommand(currentInput);
                currentInput = "";
                historyIndex = -1;
                SfxLogic.FireSfx("Menu_Select");
                break;

            case ConsoleKey.Escape:
                // Escape ends the console and calls ProcessResult, while the exit command only
                // clears the flag.
                _isExecuting = false;
                ProcessResult();
                SfxLogic.FireSfx("Menu_Back");
                break;

            case ConsoleKey.Backspace:
                if (currentInput.Length > 0)
                {
                    currentInput = currentInput.Substring(0, currentInput.Length - 1);
                }
                break;

            case ConsoleKey.UpArrow:
                // The first press jumps to the newest entry and later presses step back, stopping
                // at index 0. With no history the key scrolls instead, capped at Count -
                // displayLines, which is negative when fewer than 20 lines exist.
                if (commandHistory.Count > 0)
                {
                    if (historyIndex == -1)
                        historyIndex = commandHistory.Count - 1;
                    else if (historyIndex > 0)
                        historyIndex--;

                    if (historyIndex >= 0 && historyIndex < commandHistory.Count)
                        currentInput = commandHistory[historyIndex];
                }
                else
                {
                    scrollOffset = Math.Min(scrollOffset + 1, outputLines.Count - displayLines);
                }
                break;

            case ConsoleKey.DownArrow:
                // Steps forward through history; moving past the newest entry leaves browsing with
                // an empty input. When not browsing, the key scrolls back toward offset 0.
                if (historyIndex != -1)
                {
                    historyIndex++;
                    if (historyIndex >= commandHistory.Count)
                    {
                        historyIndex = -1;
                        currentInput = "";
                    }
                    else
                    {
                        currentInput = commandHistory[historyIndex];
                    }
                }
                else
                {
                    scrollOffset = Math.Max(scrollOffset - 1, 0);
                }
                break;

            default:
                // Handle text input
                if (scene.fn_input.HasValue && IsValidInputKey(scene.fn_input!.Value))
                {
                    // The input is capped at 70 characters; further keys are dropped.
                    if (currentInput.Length < 70) // Leave room for prompt
                    {
                        var ch = ConsoleKeyToChar(scene.fn_input!.Value);
                        if (ch != null)
                        {
                            currentInput += ch.Value;
                        }
                    }
                }
                break;
        }

        // Clearing the key after handling makes each press take effect only once.
        scene.fn_input = null;
    }

    private void ProcessCommand(string command)
    {
        // Blank or whitespace-only lines are neither run nor added to history.
        if (string.IsNullOrWhiteSpace(command))
            return;

        // History and echo are recorded before dispatch, so unknown and failing commands appear in
        // both.
        commandHistory.Add(command);
        AddOutput($"> {command}");

        // Empty entries are removed, so "ls   foo" gives ["ls", "foo"]; only the command word is
        // lowercased, and arguments keep their case.
        string[] parts = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;

        string cmd = parts[0].ToLower();
        string[] args = parts.Skip(1).ToArray();

        try
        {
            switch (cmd)
            {
                case "help":
                    ShowHelp();
                    break;

                case "ls":
                case "dir":
                    ListMembers(args);
                    break;

                case "cd":
                    ChangeContext(args);
                    break;

                case "pwd":
                    AddOutput(currentPath);
                    break;

                case "inspect":
                    InspectObject(args);
                    break;

                case "type":
                    ShowType(args);
                    break;

                case "methods":
                    ShowMethods(args);
                    break;

                case "props":
                case "properties":
                    ShowProperties(args);
                    break;

                case "fields":
                    ShowFields(args);
                    break;

                case "get":
                    GetValue(args);
                    break;

                case "invoke":
                    InvokeMethod(args);
                    break;

                case "back":
                    GoBack();
                    break;

                case "clear":
                    // Clearing also resets scrolling so the empty view starts at the bottom.
                    outputLines.Clear();
                    scrollOffset = 0;
                    break;

                case "exit":
                    // Only clears the flag; unlike Escape, it neither calls ProcessResult nor
                    // plays a sound.
                    _isExecuting = false;
                    break;

                case "history":
                    ShowHistory();
                    break;

                default:
                    AddOutput($"Unknown command: {cmd}");
                    AddOutput("Type 'help' for available commands");
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any exception a handler throws, such as one from a reflection call, becomes a single
            // "Error:" line, so the console keeps running.
            AddOutput($"Error: {ex.Message}");
        }
    }

    private void ShowHelp()
    {
        AddOutput("Available Commands:");
        AddOutput("  help              - Show this help message");
        AddOutput("  ls/dir [filter]   - List members of current object");
        AddOutput("  cd <member>       - Navigate into a member");
        AddOutput("  pwd               - Show current path");
        AddOutput("  back              - Go back to previous context");
        AddOutput("  inspect <member>  - Detailed inspection of member");
        AddOutput("  type [member]     - Show type information");
        AddOutput("  methods [filter]  - List available methods");
        AddOutput("  props [filter]    - List properties");
        AddOutput("  fields [filter]   - List fields");
        AddOutput("  get <member>      - Get value of property/field");
        AddOutput("  invoke <method>   - Invoke a method");
        AddOutput("  clear             - Clear output");
        AddOutput("  history           - Show command history");
        AddOutput("  exit              - Exit console");
        AddOutput("");
        AddOutput("Note: Use dash (-) for underscore (_) in names");
        AddOutput("Example: cd ctx-rationale for ctx_Rationale");
    }

    private void ListMembers(string[] args)
    {
        if (currentContext == null)
        {
            AddOutput("No context available");
            return;
        }

        // Lists public instance members of the runtime type, not the declared type of the member
        // that led here.
        var type = currentContext.GetType();
        string filter = args.Length > 0 ? args[0].ToLower() : "";

        // Sorted by MemberType enum value, then by name; kinds other than property, method, field
        // and event show "?" from GetMemberIcon.
        var members = type.GetMembers(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => string.IsNullOrEmpty(filter) || m.Name.ToLower().Contains(filter))
            .OrderBy(m => m.MemberType)
            .ThenBy(m => m.Name);

        AddOutput($"Members of {type.Name}:");

        foreach (var member in members.Take(15)) // Limit display to prevent spam
        {
            string icon = GetMemberIcon(member);
            AddOutput($"  {icon} {member.Name}");
        }

        // The query is lazy, so Count re-runs the reflection and filter. Example: 40 matches show
        // 15 lines, then "... and 25 more".
        int remaining = members.Count() - 15;
        if (remaining > 0)
            AddOutput($"  ... and {remaining} more");
    }

    private void ChangeContext(string[] args)
    {
        if (args.Length == 0)
        {
            AddOutput("Usage: cd <member>");
            return;
        }

        // ".." behaves exactly like the back command.
        if (args[0] == "..")
        {
            GoBack();
            return;
        }

        string targetName = args[0];

        // Replace dash with underscore for convenience
        string searchName = targetName.Replace("-", "_");

        // searchName has dashes turned into underscores because ConsoleKeyToChar can type '-' but
        // never '_'.
        var type = currentContext!.GetType();

        // Try property first
        var prop = type.GetProperty(searchName,
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        // Properties are tried before fields. A member whose value is null is not entered and
        // falls through to the field lookup and then to the not-found message.
        if (prop != null)
        {
            var value = prop.GetValue(currentContext);
            if (value != null)
            {
                // Push, switch and path append happen together so GoBack can undo them as a unit.
                contextStack.Push(currentContext);
                currentContext = value;
                // Uses the member's declared casing, not what was typed.
                currentPath += "/" + prop.Name;
                AddOutput($"Changed context to: {value.GetType().Name}");
                return;
            }
        }

        // Try field
        var field = type.GetField(searchName,
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (field != null)
        {
            var value = field.GetValue(currentContext);
            if (value != null)
            {
                contextStack.Push(currentContext);
                currentContext = value;
                currentPath += "/" + field.Name;
                AddOutput($"Changed context to: {value.GetType().Name}");
                return;
            }
        }

        AddOutput($"Member '{targetName}' not found or is null");
        AddOutput($"Note: Use dash (-) for underscore (_) in names");
    }

    private void GoBack()
    {
        if (contextStack.Count > 0)
        {
            // Restores the object exactly as it was pushed by cd.
            currentContext = contextStack.Pop();

            // Remove last path component
            int lastSlash = currentPath.LastIndexOf('/');
            // Cuts at the last slash: "//Foo/Bar" becomes "//Foo", and "//Foo" cuts at index 1 to
            // give "/". A slash at index 0 or none at all resets the path to "/".
            if (lastSlash > 0)
                currentPath = currentPath.Substring(0, lastSlash);
            else
                currentPath = "/";

            AddOutput($"Back to: {currentContext.GetType().Name}");
        }
        else
        {
            AddOutput("Already at root context");
        }
    }

    private void InspectObject(string[] args)
    {
        object? target = currentContext;

        if (args.Length > 0)
        {
            // Replace dash with underscore for convenience
            string searchName = args[0].Replace("-", "_");
            // GetMemberValue returns null for missing members and for null values alike, so both
            // are reported as not found.
            target = GetMemberValue(searchName);
            if (target == null)
            {
                AddOutput($"Member '{args[0]}' not found");
                AddOutput($"Note: Use dash (-) for underscore (_) in names");
                return;
            }
        }

        var type = target.GetType();
        AddOutput($"Type: {type.FullName}");
        AddOutput($"Value: {target}");
        // The parameterless reflection overloads count public static and instance members, while
        // ListMembers shows instance members only.
        AddOutput($"Properties: {type.GetProperties().Length}");
        AddOutput($"Methods: {type.GetMethods().Length}");
        AddOutput($"Fields: {type.GetFields().Length}");
    }

    private void ShowType(string[] args)
    {
        object? target = currentContext;

        if (args.Length > 0)
        {
            // Replace dash with underscore for convenience
            string searchName = args[0].Replace("-", "_");
            target = GetMemberValue(searchName);
            if (target == null)
            {
                AddOutput($"Member '{args[0]}' not found");
                AddOutput($"Note: Use dash (-) for underscore (_) in names");
                return;
            }
        }

        var type = target.GetType();
        AddOutput($"Type: {type.FullName}");
        AddOutput($"Assembly: {type.Assembly.GetName().Name}");
        AddOutput($"Namespace: {type.Namespace}");
        // Shows "None" when BaseType is null.
        AddOutput($"Base Type: {type.BaseType?.Name ?? "None"}");

        var interfaces = type.GetInterfaces();
        if (interfaces.Length > 0)
        {
            // At most the first five interfaces are named.
            AddOutput($"Interfaces: {string.Join(", ", interfaces.Take(5).Select(i => i.Name))}");
        }
    }

    private void ShowMethods(string[] args)
    {
        var type = currentContext!.GetType();
        string filter = args.Length > 0 ? args[0].ToLower() : "";

        // IsSpecialName drops property accessors, event accessors and operator methods, leaving
        // ordinary methods.
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => !m.IsSpecialName)
            .Where(m => string.IsNullOrEmpty(filter) || m.Name.ToLower().Contains(filter))
            .OrderBy(m => m.Name);

        AddOutput($"Methods of {type.Name}:");
        foreach (var method in methods.Take(15))
        {
            var parameters = string.Join(", ", method.GetParameters()
                .Select(p => $"{p.ParameterType.Name} {p.Name}"));
            AddOutput($"  {method.Name}({parameters})");
        }

        // Count re-runs the lazy query each time it is called here.
        if (methods.Count() > 15)
            AddOutput($"  ... and {methods.Count() - 15} more");
    }

    private void ShowProperties(string[] args)
    {
        var type = currentContext!.GetType();
        string filter = args.Length > 0 ? args[0].ToLower() : "";

        var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => string.IsNullOrEmpty(filter) || p.Name.ToLower().Contains(filter))
            .OrderBy(p => p.Name);

        AddOutput($"Properties of {type.Name}:");
        foreach (var prop in props.Take(15))
        {
            string access = "";
            if (prop.CanRead) access += "get";
            // Produces "get", "set" or "get/set".
            if (prop.CanWrite) access += access.Length > 0 ? "/set" : "set";
            AddOutput($"  {prop.PropertyType.Name} {prop.Name} [{access}]");
        }

        if (props.Count() > 15)
            AddOutput($"  ... and {props.Count() - 15} more");
    }

    private void ShowFields(string[] args)
    {
        var type = currentContext!.GetType();
        string filter = args.Length > 0 ? args[0].ToLower() : "";

        var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => string.IsNullOrEmpty(filter) || f.Name.ToLower().Contains(filter))
            .OrderBy(f => f.Name);

        AddOutput($"Fields of {type.Name}:");
        foreach (var field in fields.Take(15))
        {
            AddOutput($"  {field.FieldType.Name} {field.Name}");
        }

        if (fields.Count() > 15)
            AddOutput($"  ... and {fields.Count() - 15} more");
    }

    private void GetValue(string[] args)
    {
        if (args.Length == 0)
        {
            AddOutput("Usage: get <member>");
            return;
        }

        // Replace dash with underscore for convenience
        string searchName = args[0].Replace("-", "_");
        var value = GetMemberValue(searchName);
        if (value != null)
        {
            // The value is shown through its ToString, followed by its runtime type name.
            AddOutput($"{args[0]} = {value} ({value.GetType().Name})");
        }
        else
        {
            AddOutput($"Member '{args[0]}' not found or is null");
            AddOutput($"Note: Use dash (-) for underscore (_) in names");
        }
    }

    private void InvokeMethod(string[] args)
    {
        if (args.Length == 0)
        {
            AddOutput("Usage: invoke <method>");
            return;
        }

        // Replace dash with underscore for convenience
        string searchName = args[0].Replace("-", "_");
        var type = currentContext!.GetType();

        // Find all methods with the given name
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
            .Where(m => m.Name.Equals(searchName, StringComparison.OrdinalIgnoreCase))
            .ToList();

        if (methods.Count == 0)
        {
            AddOutput($"Method '{args[0]}' not found");
            AddOutput($"Note: Use dash (-) for underscore (_) in names");
            return;
        }

        // Find parameterless methods
        var parameterlessMethods = methods.Where(m => m.GetParameters().Length == 0).ToList();

        if (parameterlessMethods.Count == 0)
        {
            // All methods have parameters
            AddOutput($"Method '{args[0]}' found but requires parameters:");
            foreach (var method in methods.Take(5))
            {
                var parameters = string.Join(", ", method.GetParameters()
                    .Select(p => $"{p.ParameterType.Name} {p.Name}"));
                AddOutput($"  {method.Name}({parameters})");
            }
            if (methods.Count > 5)
                AddOutput($"  ... and {methods.Count - 5} more overloads");
            AddOutput($"Cannot invoke methods with parameters yet");
            return;
        }

        // If multiple parameterless methods exist, show all and invoke the first
        if (parameterlessMethods.Count > 1)
        {
            // With several matches, the first one in GetMethods order is the one invoked.
            AddOutput($"Multiple parameterless overloads found for '{args[0]}':");
            foreach (var method in parameterlessMethods)
            {
                AddOutput($"  {method.ReturnType.Name} {method.Name}()");
            }
            AddOutput($"Using first match...");
        }

        try
        {
            var method = parameterlessMethods[0];
            var result = method.Invoke(currentContext, null);
            // A void method and a method returning null both print "void".
            AddOutput($"Result: {result ?? "void"}");
        }
        catch (Exception ex)
        {
            // Reflection wraps exceptions thrown inside the invoked method in
            // TargetInvocationException, so the inner message is shown when there is one.
            AddOutput($"Error invoking method: {ex.InnerException?.Message ?? ex.Message}");
        }
    }

    private void ShowHistory()
    {
        AddOutput("Command History:");
        // Shows at most the last ten entries, numbered by overall position; with 25 commands it
        // lists 16 through 25.
        for (int i = Math.Max(0, commandHistory.Count - 10); i < commandHistory.Count; i++)
        {
            AddOutput($"  {i + 1}: {commandHistory[i]}");
        }
    }

    private object? GetMemberValue(string memberName)
    {
        // Looks up public instance members case-insensitively, property first, then field; a
        // property without a getter falls through to the field lookup.
        var type = currentContext!.GetType();

        // Try property
        var prop = type.GetProperty(memberName,
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (prop != null && prop.CanRead)
        {
            return prop.GetValue(currentContext);
        }

        // Try field
        var field = type.GetField(memberName,
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (field != null)
        {
            return field.GetValue(currentContext);
        }

        return null;
    }

    private string GetMemberIcon(MemberInfo member)
    {
        switch (member.MemberType)
        {
            case MemberTypes.Property: return "P";
            case MemberTypes.Method: return "M";
            case MemberTypes.Field: return "F";
            case MemberTypes.Event: return "E";
            default: return "?";
        }
    }

    private void AddOutput(string line)
    {
        // Removing index 0 after each add keeps at most 100 lines, dropping the oldest first.
        // Resetting scrollOffset keeps new output in view.
        outputLines.Add(line);

        // Limit output buffer
        if (outputLines.Count > maxOutputLines)
        {
            outputLines.RemoveAt(0);
        }

        // Auto-scroll to bottom
        scrollOffset = 0;
    }

    private bool IsValidInputKey(ConsoleKey key)
    {
        // Letters, numbers, space, and some special characters
        if (key >= ConsoleKey.A && key <= ConsoleKey.Z) return true;
        // This list must match ConsoleKeyToChar; a key accepted here but mapped to null would be
        // silently ignored.
        if (key >= ConsoleKey.D0 && key <= ConsoleKey.D9) return true;
        if (key >= ConsoleKey.NumPad0 && key <= ConsoleKey.NumPad9) return true;
        if (key == ConsoleKey.Spacebar || key == ConsoleKey.OemPeriod ||
            key == ConsoleKey.OemMinus) return true;
        return false;
    }

    private char? ConsoleKeyToChar(ConsoleKey key)
    {
        // Letters are always lowercase because modifier keys are not read. The offsets rely on
        // contiguous enum ranges, e.g. ConsoleKey.C gives 'c' and NumPad7 gives '7'.
        if (key >= ConsoleKey.A && key <= ConsoleKey.Z)
            return (char)('a' + (key - ConsoleKey.A));
        if (key >= ConsoleKey.D0 && key <= ConsoleKey.D9)
            return (char)('0' + (key - ConsoleKey.D0));
        if (key >= ConsoleKey.NumPad0 && key <= ConsoleKey.NumPad9)
            return (char)('0' + (key - ConsoleKey.NumPad0));
        if (key == ConsoleKey.Spacebar) return ' ';
        if (key == ConsoleKey.OemPeriod) return '.';
        // Besides '.' and space, '-' is the only separator that can be typed, which is why member
        // lookups translate '-' to '_'.
        if (key == ConsoleKey.OemMinus) return '-';
        return null;
    }

    public override void ProcessResult() { }
}
