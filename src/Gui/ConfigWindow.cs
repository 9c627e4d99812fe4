/*
 * Draws the mod's settings panel and a small HUD badge with IMGUI, binding each control directly
 * to live option objects so edits take effect as soon as they are made. Open and Close take and
 * give back the cursor and UI suppression, and Close also saves the config. Draw runs each GUI
 * pass and lays out the window through DrawWindow, which stacks the top bar, tab buttons, a
 * scrolling option list and a footer. CollectVisible picks the rows from either the selected tab
 * or a search across all options, DrawOne draws each row by its value type, and OnChanged marks
 * which refresh category is dirty. Rebinding a hotkey only finishes when HandleKeyCapture is
 * called and sees a key press.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Patches;
using UngodlyRavenfieldAI.Systems;

namespace UngodlyRavenfieldAI.Gui
{
    /// <summary>
    /// The in-game settings window, drawn with IMGUI. Every option below binds
    /// straight to a live option in the Cfg namespace, so there is no separate
    /// settings model to keep in sync.
    /// </summary>
    public static class ConfigWindow
    {
        /// <summary>
        /// Fixed id passed to GUI.Window each frame; IMGUI uses it to match the window across
        /// frames, so it must stay constant and differ from any other window id drawn in the same
        /// pass.
        /// </summary>
        private const int WinId = 21921;
        /// <summary>
        /// Current window position and size, written back from GUI.Window every draw so drags
        /// persist, then clamped onto the screen.
        /// </summary>
        private static Rect _rect;
        /// <summary>
        /// False makes the next Draw call Place to centre and resize the window; cleared on Open
        /// and whenever the screen size changes.
        /// </summary>
        private static bool _placed;
        /// <summary>
        /// Last seen screen size; both start at zero, so the first Draw always counts as a size
        /// change and rebuilds the skin.
        /// </summary>
        private static int _lastScreenW, _lastScreenH;
        /// <summary>
        /// Scroll offset of the option list; reset to zero whenever the tab, the search text or the
        /// open state changes, so a new list starts at the top.
        /// </summary>
        private static Vector2 _scroll;

        private static Tab _tab = Tab.General;
        private static bool _showHelp = true;
        /// <summary>
        /// A non-empty search replaces the per-tab view with matches from every tab and hides the
        /// tab buttons.
        /// </summary>
        private static string _search = string.Empty;

        /// <summary>
        /// Per-control text buffers, keyed by a stable string. IMGUI's TextField
        /// needs its own string variable to edit, because redrawing from the
        /// config's own value every frame would discard every keystroke - you
        /// could not even finish typing "0.75" into it.
        /// </summary>
        private static readonly Dictionary<string, string> _editBuffer = new Dictionary<string, string>();

        /// <summary>Option capturing a new key, or null when not rebinding.</summary>
        private static IOpt _capturing;
        /// <summary>
        /// Footer message and its expiry in realtimeSinceStartup, which Time.timeScale does not
        /// affect, so a message still times out while the game is paused.
        /// </summary>
        private static string _status = string.Empty;
        private static float _statusUntil;

        public static bool IsOpen { get; private set; }

        /// <summary>
        /// True while the window is waiting for a keystroke to become a new
        /// hotkey. Other systems check this so that the key being captured is
        /// not also acted on as a gameplay input or as the window's own toggle.
        /// </summary>
        public static bool IsCapturingKey { get; private set; }

        /// <summary>
        /// Parallel to TabLabels: entry i here is labelled by entry i there. DrawTabs lays out at
        /// most two rows of six, so these 11 entries show as rows of 6 and 5.
        /// </summary>
        private static readonly Tab[] Tabs =
        {
            Tab.General, Tab.Behaviour, Tab.Pathing, Tab.Combat, Tab.Weapons,
            Tab.Explosives, Tab.Vehicles, Tab.Aircraft, Tab.Personality, Tab.Squad, Tab.Performance,
        };

        private static readonly string[] TabLabels =
        {
            "General", "Behaviour", "Pathing", "Combat", "Weapons",
            "Explosives", "Vehicles", "Aircraft", "Personality", "Squad / Suppression", "Perf / Fixes",
        };

        // -------------------------------------------------------- open / close

        public static void Toggle()
        {
            if (IsOpen) Close();
            else Open();
        }

        public static void Open()
        {
            // The guard stops a second Open from acquiring the cursor and suppressing the UI
            // twice.
            if (IsOpen) return;
            Skin.BuildTextures();
            IsOpen = true;
            // Each open re-centres the window rather than reusing the last dragged position.
            _placed = false;
            _scroll = Vector2.zero;
            // Taken here and given back in reverse order by Close or ForceClose.
            CursorBridge.Acquire();
            UiBlocker.Suppress();
        }

        public static void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            // Cancels any pending rebind so capture cannot outlive the window.
            _capturing = null;
            IsCapturingKey = false;
            UiBlocker.Restore();
            CursorBridge.Release();
            // Every normal close saves, whether it comes from the hotkey, the X button or the
            // footer Close button.
            Plugin.SaveConfig();
        }

        /// <summary>Safety valve - unwinds everything this window may have changed.</summary>
        public static void ForceClose()
        {
            // Even when already closed, the UI blocker is still restored, so this call always
            // leaves suppression undone.
            if (!IsOpen) { UiBlocker.Restore(); return; }
            IsOpen = false;
            _capturing = null;
            IsCapturingKey = false;
            UiBlocker.Restore();
            // Uses ForceRelease rather than Release, and unlike Close it does not save the config.
            CursorBridge.ForceRelease();
        }

        // ---------------------------------------------------------- key capture

        /// <summary>
        /// Swallows the next keypress while a rebind is in progress, so pressing
        /// e.g. F10 to set a key does not also toggle the window again.
        /// </summary>
        public static void HandleKeyCapture()
        {
            // With no capture pending, the flag is cleared here; this is also the call that clears
            // it on the frame after a key was captured.
            if (_capturing == null) { IsCapturingKey = false; return; }
            IsCapturingKey = true;

            // Escape cancels the rebind and clears the flag at once, leaving the old key in place.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                _capturing = null;
                IsCapturingKey = false;
                return;
            }

            // Checks every KeyCode each frame while capturing; the first pressed key in enum order
            // wins.
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                // Mouse buttons are not useful as a toggle and make misclicks surprising.
                if (k == KeyCode.None || (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6)) continue;
                // Mouse buttons are skipped above and joystick codes are excluded here, so only
                // codes below Mouse0 in the enum can be captured.
                if (k < KeyCode.JoystickButton0 && Input.GetKeyDown(k))
                {
                    // If the option being captured does not hold a KeyCode, capture ends without
                    // assigning anything.
                    if (_capturing is Opt<KeyCode> ko)
                    {
                        ko.V = k;
                        Status("Hotkey set to " + k + ".");
                    }
                    _capturing = null;
                    // IsCapturingKey stays true for the rest of this frame, so the key just
                    // captured does not also toggle the window; the next call clears it.
                    return;
                }
            }
        }

        private static void Status(string msg)
        {
            _status = msg;
            // Each call replaces any earlier message and restarts a three-second display window.
            _statusUntil = Time.realtimeSinceStartup + 3f;
        }

        // ---------------------------------------------------------------- draw

        public static void Draw()
        {
            // Nothing is drawn while closed, or on frames where the styles cannot be built yet.
            if (!IsOpen) return;
            if (!Skin.EnsureStyles()) return;

            // Resolution or window state changes throw away IMGUI's cached
            // textures, so rebuild the skin and re-place the window when the
            // screen size changes.
            if (Screen.width != _lastScreenW || Screen.height != _lastScreenH)
            {
                // The new size and _placed are recorded before the retry, so if EnsureStyles fails
                // now, the next frame rebuilds styles at the top and still re-places the window.
                _lastScreenW = Screen.width;
                _lastScreenH = Screen.height;
                _placed = false;
                Skin.Invalidate();
                if (!Skin.EnsureStyles()) return;
            }

            if (!_placed) Place();

            // In Unity, lower GUI.depth values draw on top, so this puts the panel above OnGUI
            // content that uses a higher depth.
            GUI.depth = -1000;
            // The caller's tint is saved and restored so it neither tints the panel nor is changed
            // by it.
            Color prevColor = GUI.color;
            GUI.color = Color.white;

            // Dim the rest of the game without swallowing clicks elsewhere.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Skin.Shade);

            // GUI.Window returns the rect as moved by DragWindow inside DrawWindow, which is how
            // drags are kept.
            _rect = GUI.Window(WinId, _rect, DrawWindow, GUIContent.none, Skin.WindowStyle);

            GUI.color = prevColor;

            // Keeps at least 160 px of the window on screen horizontally and the header reachable
            // vertically; for a 1000 px wide window on a 1920 px screen, x stays in -840..1760.
            _rect.x = Mathf.Clamp(_rect.x, -_rect.width + 160f, Screen.width - 160f);
            _rect.y = Mathf.Clamp(_rect.y, 0f, Screen.height - 48f);
        }

        private static void Place()
        {
            // Width is 60% of the screen clamped to 700..1180 and height 80% clamped to 480..900,
            // then both shrink to leave 20 px margins; at 1920x1080 this gives 1152x864 placed at
            // 384,108.
            float w = Mathf.Clamp(Screen.width * 0.6f, 700f, 1180f);
            float h = Mathf.Clamp(Screen.height * 0.8f, 480f, 900f);
            w = Mathf.Min(w, Screen.width - 40f);
            h = Mathf.Min(h, Screen.height - 40f);
            _rect = new Rect(Mathf.Round((Screen.width - w) * 0.5f), Mathf.Round((Screen.height - h) * 0.5f), w, h);
            _placed = true;
        }

        private static void DrawWindow(int id)
        {
            // Coordinates inside the window function are local to the window, so drawing starts at
            // 0,0.
            float w = _rect.width, h = _rect.height;

            GUI.DrawTexture(new Rect(0, 0, w, h), Skin.Panel);
            GUI.DrawTexture(new Rect(0, 0, w, 34f), Skin.Header);
            // A 1 px accent line on the last row of the 34 px header strip.
            GUI.DrawTexture(new Rect(0, 33f, w, 1f), Skin.Accent);

            GUI.Label(new Rect(12f, 2f, w - 300f, 20f), "UNGODLY RAVENFIELD AI   v5.7.0", Skin.TitleStyle);
            GUI.Label(new Rect(12f, 19f, w - 300f, 14f), "by JalvaRix (MelvaTec)    -    " + S.GuiHotkey.V + " closes this panel", Skin.FooterStyle);

            if (GUI.Button(new Rect(w - 32f, 6f, 24f, 22f), "X", Skin.CloseStyle)) Close();

            // The content area starts below the header at y 40 and ends 10 px above the bottom
            // edge (h minus 34, 10 and 6).
            GUILayout.BeginArea(new Rect(10f, 40f, w - 20f, h - 34f - 10f - 6f));

            DrawTopBar(w - 20f);
            GUILayout.Space(4f);
            DrawTabs(w - 20f);
            GUILayout.Space(6f);

            // The vertical scrollbar is always shown, so the content width stays fixed as the list
            // length changes; DrawOptions gets 20 px less width to leave room for it.
            _scroll = GUILayout.BeginScrollView(_scroll, false, true,
                GUIStyle.none, GUI.skin.verticalScrollbar, Skin.ScrollStyle);
            DrawOptions(w - 20f - 20f);
            GUILayout.EndScrollView();

            GUILayout.Space(4f);
            DrawFooter();

            GUILayout.EndArea();

            // Dragging is limited to the header strip minus its right 40 px, so clicks on the X
            // button are not taken as drags; it is called last so the other controls get their
            // events first.
            GUI.DragWindow(new Rect(0, 0, w - 40f, 34f));
        }

        // ------------------------------------------------------------- chrome

        private static void DrawTopBar(float innerW)
        {
            GUILayout.BeginHorizontal();

            // The new value is compared with the old one so the switch only marks work and posts a
            // message on a real change.
            bool was = S.MasterEnabled.V;
            bool now = GUILayout.Toggle(was, " MASTER SWITCH", Skin.ToggleStyle, GUILayout.Width(150f));
            if (now != was)
            {
                S.MasterEnabled.V = now;
                // The master switch affects every system, so every refresh category is marked.
                Dirty.MarkAll();
                Status(now ? "Mod enabled." : "Mod disabled - AI is now fully stock.");
            }

            // The help toggle is plain window state and is not stored in the config.
            _showHelp = GUILayout.Toggle(_showHelp, " Explanations", Skin.ToggleStyle, GUILayout.Width(120f));

            GUILayout.Space(8f);
            GUILayout.Label("Search", Skin.FooterStyle, GUILayout.Width(48f));
            string s = GUILayout.TextField(_search, Skin.FieldStyle, GUILayout.MinWidth(110f));
            // A changed search also jumps the list back to the top, since the result set is
            // different.
            if (s != _search) { _search = s; _scroll = Vector2.zero; }

            // The && short-circuit means the Clear button is only laid out while there is search
            // text.
            if (!string.IsNullOrEmpty(_search) && GUILayout.Button("Clear", Skin.ButtonStyle, GUILayout.Width(58f)))
            {
                _search = string.Empty; _scroll = Vector2.zero;
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Save", Skin.ButtonStyle, GUILayout.Width(62f)))
            {
                Plugin.SaveConfig();
                Status("Saved to UngodlyRavenfieldAI.cfg.");
            }

            if (GUILayout.Button("Reset Tab", Skin.ButtonStyle, GUILayout.Width(86f)))
            {
                // Resets the options of the selected tab, then clears every text buffer so the
                // fields show the new values instead of earlier typed text.
                List<IOpt> opts = OptIndex.ForTab(_tab);
                for (int i = 0; i < opts.Count; i++) opts[i].ResetToDefault();
                _editBuffer.Clear();
                Dirty.MarkAll();
                Status("Reset " + opts.Count + " settings on this tab to their defaults.");
            }

            GUILayout.EndHorizontal();
        }

        private static void DrawTabs(float innerW)
        {
            // Tab buttons are hidden while a search is active, because the results then come from
            // every tab.
            if (!string.IsNullOrEmpty(_search)) return;

            // Six buttons share a row, with 10 px left for spacing; an inner width of 1132 gives
            // buttons 187 px wide.
            float tw = (innerW - 10f) / 6f;
            for (int row = 0; row < 2; row++)
            {
                GUILayout.BeginHorizontal();
                // The upper bound is capped by the tab count, so the second row runs from index 6
                // to 10 and draws five buttons.
                for (int i = row * 6; i < Mathf.Min((row + 1) * 6, Tabs.Length); i++)
                {
                    bool active = _tab == Tabs[i];
                    if (GUILayout.Button(TabLabels[i], active ? Skin.TabActiveStyle : Skin.TabStyle,
                            GUILayout.Width(tw), GUILayout.Height(25f)))
                    {
                        _tab = Tabs[i]; _scroll = Vector2.zero;
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        // ----------------------------------------------------------- content

        private static readonly List<IOpt> _visible = new List<IOpt>(64);

        /// <summary>
        /// Rebuilt on every draw, reusing one list; without a search it copies the selected tab's
        /// options, otherwise it keeps any option whose label, key or help text contains the
        /// search.
        /// </summary>
        private static void CollectVisible()
        {
            _visible.Clear();
            if (string.IsNullOrEmpty(_search))
            {
                List<IOpt> tabbed = OptIndex.ForTab(_tab);
                for (int i = 0; i < tabbed.Count; i++) _visible.Add(tabbed[i]);
                return;
            }

            // Both sides are lower-cased with the invariant culture, so "aim" matches a label such
            // as "Aim quality".
            string q = _search.ToLowerInvariant();
            for (int i = 0; i < S.All.Count; i++)
            {
                IOpt o = S.All[i];
                if (o.Label.ToLowerInvariant().Contains(q)
                    || o.Key.ToLowerInvariant().Contains(q)
                    || o.Help.ToLowerInvariant().Contains(q))
                    _visible.Add(o);
            }
        }

        private static void DrawPresets(float innerW)
        {
            GUILayout.Label("PRESETS - a complete starting configuration. Your hotkey, performance settings "
                            + "and bug fixes are never touched.", Skin.SubtitleStyle);
            GUILayout.BeginHorizontal();
            // One button per Preset value, in declaration order; after applying, the text buffers
            // are cleared so fields re-read the preset's values.
            foreach (Preset p in (Preset[])Enum.GetValues(typeof(Preset)))
            {
                if (GUILayout.Button(Presets.NameOf(p), Skin.ButtonStyle, GUILayout.Height(24f)))
                {
                    Presets.Apply(p);
                    _editBuffer.Clear();
                    Status("Applied the " + Presets.NameOf(p) + " preset.");
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(2f);
            foreach (Preset p in (Preset[])Enum.GetValues(typeof(Preset)))
                GUILayout.Label(Presets.NameOf(p) + " - " + Presets.DescriptionOf(p), Skin.HelpStyle);
            // A 1 px divider: GetRect reserves a one-pixel-high strip that stretches to the full
            // width.
            GUI.DrawTexture(GUILayoutUtility.GetRect(1f, 1f, GUILayout.ExpandWidth(true)), Skin.Border);
            GUILayout.Space(6f);
        }

        private static void DrawOptions(float innerW)
        {
            CollectVisible();

            // Presets appear only on the General tab, and never in search results.
            if (_tab == Tab.General && string.IsNullOrEmpty(_search)) DrawPresets(innerW);

            if (string.IsNullOrEmpty(_search))
                GUILayout.Label(TabBlurb(_tab), Skin.SubtitleStyle);
            else
                GUILayout.Label(_visible.Count + " setting" + (_visible.Count == 1 ? "" : "s")
                                + " matching \"" + _search + "\" across all tabs.", Skin.SubtitleStyle);

            GUILayout.Space(4f);

            if (_visible.Count == 0)
            {
                GUILayout.Label("Nothing matches that search.", Skin.HelpStyle);
                return;
            }

            // Label column is 36% of the width clamped to 200..400; at an inner width of 1112 this
            // is 400.32, clamped to 400.
            float labelW = Mathf.Clamp(innerW * 0.36f, 200f, 400f);
            for (int i = 0; i < _visible.Count; i++)
            {
                // Even and odd rows use different styles to make them easier to tell apart.
                GUILayout.BeginVertical(i % 2 == 0 ? Skin.RowStyle : Skin.RowAltStyle);
                DrawOne(_visible[i], labelW);
                GUILayout.EndVertical();
            }
            GUILayout.Space(12f);
        }

        /// <summary>
        /// Dispatches on the option's runtime type; each branch compares the new value with the
        /// current one and calls OnChanged only on a real change.
        /// </summary>
        private static void DrawOne(IOpt opt, float labelW)
        {
            if (opt is Opt<bool> b)
            {
                bool v = GUILayout.Toggle(b.V, " " + b.Label, Skin.ToggleStyle);
                if (v != b.V) { b.V = v; OnChanged(opt); }
                if (_showHelp) GUILayout.Label(b.Help, Skin.HelpStyle);
            }
            else if (opt is Opt<float> f)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(f.Label, Skin.LabelStyle, GUILayout.Width(labelW));

                float v = f.V;
                // Options without a range get no slider, and the flexible space pushes the text
                // field to the right.
                if (f.HasRange) v = GUILayout.HorizontalSlider(v, f.Min, f.Max, Skin.SliderStyle, Skin.ThumbStyle);
                else GUILayout.FlexibleSpace();

                // The type prefix stops a float and an int option with the same key from sharing
                // one buffer.
                string key = "f:" + f.Key;
                // Typed text is kept as long as it still parses to the current value; empty or
                // partial text such as "" or "-" fails to parse, falls back to the value and so
                // survives while typing. If the slider moved the value, the buffer is replaced by
                // the value formatted to at most three decimals.
                if (!_editBuffer.TryGetValue(key, out string buf) || !Mathf.Approximately(ParseF(buf, v), v))
                    buf = v.ToString("0.###", CultureInfo.InvariantCulture);

                // Input is capped at 8 characters.
                string edited = GUILayout.TextField(buf, 8, Skin.FieldStyle, GUILayout.Width(64f));
                _editBuffer[key] = edited;
                // Text that does not parse leaves the value unchanged.
                v = ParseF(edited, v);
                // Typed values are clamped to the range; with a 0..1 range, typing "5" sets 1, and
                // on the next frame "5" no longer matches, so the field is rewritten as "1".
                if (f.HasRange) v = Mathf.Clamp(v, f.Min, f.Max);

                // Reset sets the default and drops the buffer so the field is reformatted on the
                // next frame.
                if (GUILayout.Button("↺", Skin.ButtonStyle, GUILayout.Width(26f)))
                {
                    v = f.Default;
                    _editBuffer.Remove(key);
                }
                GUILayout.EndHorizontal();

                // Approximately keeps tiny float differences from rewriting the option and marking
                // refreshes every frame.
                if (!Mathf.Approximately(v, f.V)) { f.V = v; OnChanged(opt); }
                if (_showHelp) GUILayout.Label(RangeLine(f.HasRange, f.Min.ToString("0.###"), f.Max.ToString("0.###"),
                                   f.Default.ToString("0.###")) + f.Help, Skin.HelpStyle);
            }
            else if (opt is Opt<int> i)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(i.Label, Skin.LabelStyle, GUILayout.Width(labelW));

                int v = i.V;
                // The slider returns a float, so it is rounded back to a whole number.
                if (i.HasRange) v = Mathf.RoundToInt(GUILayout.HorizontalSlider(v, i.Min, i.Max, Skin.SliderStyle, Skin.ThumbStyle));
                else GUILayout.FlexibleSpace();

                string key = "i:" + i.Key;
                // Same buffer rule as for floats, with an exact integer comparison.
                if (!_editBuffer.TryGetValue(key, out string buf) || ParseI(buf, v) != v)
                    buf = v.ToString();

                string edited = GUILayout.TextField(buf, 8, Skin.FieldStyle, GUILayout.Width(64f));
                _editBuffer[key] = edited;
                if (int.TryParse(edited, out int typed)) v = typed;
                if (i.HasRange) v = Mathf.Clamp(v, i.Min, i.Max);

                if (GUILayout.Button("↺", Skin.ButtonStyle, GUILayout.Width(26f)))
                {
                    v = i.Default;
                    _editBuffer.Remove(key);
                }
                GUILayout.EndHorizontal();

                if (v != i.V) { i.V = v; OnChanged(opt); }
                if (_showHelp) GUILayout.Label(RangeLine(i.HasRange, i.Min.ToString(), i.Max.ToString(), i.Default.ToString()) + i.Help, Skin.HelpStyle);
            }
            else if (opt is Opt<KeyCode> k)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(k.Label, Skin.LabelStyle, GUILayout.Width(labelW));
                // Reference comparison: only the option being captured shows the prompt.
                bool capturing = _capturing == opt;
                if (GUILayout.Button(capturing ? "press a key   (Esc cancels)" : k.V.ToString(),
                        capturing ? Skin.TabActiveStyle : Skin.ButtonStyle, GUILayout.Width(200f)))
                {
                    // Clicking again cancels; clicking another hotkey row moves capture there,
                    // since only one option can be captured at a time.
                    _capturing = capturing ? null : opt;
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                if (_showHelp) GUILayout.Label(k.Help, Skin.HelpStyle);
            }
            else
            {
                GUILayout.Label(opt.Label + "  (unsupported setting type)", Skin.LabelStyle);
            }
        }

        private static string RangeLine(bool hasRange, string min, string max, string def)
        {
            // For example, "Range 0 to 1, default 0.5.  "; the trailing spaces separate it from
            // the help text that follows.
            return hasRange ? ("Range " + min + " to " + max + ", default " + def + ".  ") : ("Default " + def + ".  ");
        }

        /// <summary>
        /// The invariant culture means a dot is always the decimal separator, so "0.75" parses the
        /// same under any system locale.
        /// </summary>
        private static float ParseF(string s, float fallback) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : fallback; }
        private static int ParseI(string s, int fallback) { return int.TryParse(s, out int v) ? v : fallback; }

        /// <summary>
        /// A changed setting only takes effect once each system has re-read it.
        /// Rather than making every system poll or expose a refresh call, the
        /// window marks what changed and the matching system runs its own
        /// re-read the next time it is about to do any work.
        /// </summary>
        private static void OnChanged(IOpt opt)
        {
            // Switches on the option's own tab rather than the selected one, so edits made from
            // search results mark the right category; Performance marks both Perf and Grid.
            switch (opt.Tab)
            {
                case Tab.Personality: Dirty.Mark(Refresh.Personality); break;
                case Tab.Squad: Dirty.Mark(Refresh.Params); break;
                case Tab.Performance: Dirty.Mark(Refresh.Perf | Refresh.Grid); break;
                default: Dirty.Mark(Refresh.Params); break;
            }
        }

        private static void DrawFooter()
        {
            GUI.DrawTexture(GUILayoutUtility.GetRect(1f, 1f, GUILayout.ExpandWidth(true)), Skin.Border);
            GUILayout.Space(3f);
            GUILayout.BeginHorizontal();

            // A recent status message replaces the live counters for its three seconds; after that
            // the counters return.
            if (Time.realtimeSinceStartup < _statusUntil && !string.IsNullOrEmpty(_status))
                GUILayout.Label(_status, Skin.FooterStyle);
            else
                GUILayout.Label("Brains " + Brains.Live
                                + "    AI ticks/frame " + TickSystem.LastTicked + "/" + TickSystem.LastBudget
                                + "    routine repairs " + BugfixSystem.RoutineRestarts
                                + "    path repairs " + BugfixSystem.PathFlagClears
                                + "    squad heals " + BugfixSystem.SquadHeals
                                + "    " + MoraleSystem.Summary()
                                + "    ambushes " + AmbushSystem.ActiveAmbushes
                                + "    " + Compatibility.Summary()
                                + "    nade dodges " + GrenadeEvasionSystem.Reactions
                                + "    garrisoned " + GarrisonSystem.Garrisoned
                                + "    calls " + FocusFireSystem.ActiveCalls
                                + "    spots " + SpottingSystem.Reports
                                + "    held shots " + MuzzleSystem.ShotsWithheld
                                + "    danger zones " + DangerSystem.Tracked
                                + "    " + StrategySystem.Summary(), Skin.FooterStyle);

            GUILayout.FlexibleSpace();

            if (GUILayout.Button("Reroll Personalities", Skin.ButtonStyle, GUILayout.Width(146f)))
            {
                Brains.RerollAll();
                Status("Every bot has been given a fresh personality.");
            }
            if (GUILayout.Button("Close", Skin.ButtonStyle, GUILayout.Width(62f))) Close();

            GUILayout.EndHorizontal();

            // A reddish tinted warning while the master switch is off; the previous colour is
            // restored straight after.
            if (!S.MasterEnabled.V)
            {
                Color prev = GUI.color;
                GUI.color = new Color(1f, 0.55f, 0.45f, 1f);
                GUILayout.Label("Master switch is OFF - the AI is running completely stock right now.", Skin.FooterStyle);
                GUI.color = prev;
            }
        }

        private static string TabBlurb(Tab t)
        {
            // Tabs without a case get an empty blurb.
            switch (t)
            {
                case Tab.General:
                    return "Overall mod controls. If anything ever misbehaves, turn the master switch off and the AI instantly goes back to exactly how Ravenfield shipped it.";
                case Tab.Behaviour:
                    return "What bots notice and how they react to it - eyesight, reaction time, suppression, cover instincts and when they decide a fight is going badly.";
                case Tab.Pathing:
                    return "How bots move around the map and around each other. The anti-stuck system here never teleports anyone - a snagged bot physically walks itself free.";
                case Tab.Combat:
                    return "Everything from the moment a bot decides to shoot: aim quality, stopping to fire, leaning around cover, close-quarters footwork and melee.";
                case Tab.Weapons:
                    return "Which weapon a bot chooses for the target in front of it, when it swaps, and whether it will go and man a static gun.";
                case Tab.Explosives:
                    return "Grenades, rockets and smoke - how freely they get used and how much care bots take not to catch their own side in the blast.";
                case Tab.Vehicles:
                    return "Ground vehicles and boats: driving quality, plus detection and recovery for vehicles that have flipped over or run aground.";
                case Tab.Aircraft:
                    return "Helicopters and planes: flight altitudes, attack behaviour, and the terrain and mid-air avoidance that stops AI pilots throwing their aircraft away.";
                case Tab.Personality:
                    return "Give each bot a persistent fighting style. This is the setting that most changes how a battle feels, because you stop fighting one uniform enemy.";
                case Tab.Squad:
                    return "Squads working as units rather than as crowds, and the suppression model that finally makes covering fire do something mechanical. Also stealth: how much your stance and movement affect being spotted.";
                case Tab.Performance:
                    return "Cost controls and repairs for specific bugs in Ravenfield's own AI. If big battles feel sluggish, start with the thinking cap and the update spacing.";
                default:
                    return string.Empty;
            }
        }

        // ---------------------------------------------------------- on-screen

        /// <summary>
        /// Small always-visible load indicator, separate from the full panel so
        /// it can stay on while the window itself is closed.
        /// </summary>
        public static void DrawBadge()
        {
            // Drawn whether or not the panel is open, and only when its option is on; it sits 8 px
            // from the left edge and 6 px above the bottom.
            if (!S.ShowHudBadge.V) return;
            if (!Skin.EnsureStyles()) return;

            const float w = 400f, h = 18f;
            Rect r = new Rect(8f, Screen.height - h - 6f, w, h);
            GUI.DrawTexture(r, Skin.Header);
            GUI.Label(new Rect(r.x + 6f, r.y, r.width - 12f, r.height),
                "UngodlyAI   brains " + Brains.Live
                + "   ticks " + TickSystem.LastTicked + "/" + TickSystem.LastBudget
                + "   repairs " + BugfixSystem.RoutineRestarts,
                Skin.FooterStyle);
        }
    }
}
