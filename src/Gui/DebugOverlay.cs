using System.Text;
using UngodlyRavenfieldAI.Cfg;
using UngodlyRavenfieldAI.Core;
using UngodlyRavenfieldAI.Systems;
using UnityEngine;
namespace UngodlyRavenfieldAI.Gui;

/// <summary>
/// A screen-space readout above every AI bot, gated behind a diagnostics toggle: its
/// personality and skill, the squad role when fire-team roles are on, the designated
/// objective, live morale, suppression, and which override timers are currently holding it.
///
/// Drawing happens only on the repaint event, with plain <c>GUI.Label</c>. A projection
/// with <c>z &lt;= 0</c> is behind the camera and skipped; off-screen bots are culled
/// against a generous band around the screen.
/// </summary>
public static class DebugOverlay
{
    static GUIStyle _style;
    static Texture2D _bg;

    static void EnsureStyle()
    {
        if (_style != null && _bg != null) return;
        _bg = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        _bg.SetPixel(0, 0, new Color(0.04f, 0.05f, 0.06f, 0.85f));
        _bg.Apply();
        _bg.hideFlags = HideFlags.HideAndDontSave;
        _style = new GUIStyle(GUI.skin.label);
        _style.fontSize = 10;
        _style.alignment = TextAnchor.UpperLeft;
        _style.normal.textColor = Color.white;
        _style.normal.background = _bg;
        _style.padding = new RectOffset(4, 4, 2, 2);
        _style.wordWrap = false;
    }

    public static void Draw()
    {
        if (!Cfg.S.MasterEnabled.V || !Cfg.S.ShowAiDebugOverlay.V) return;
        if (Event.current == null || Event.current.type != EventType.Repaint) return;

        var cam = Util.MainCamera();
        if (cam == null) return;
        var am = ActorManager.instance;
        if (am == null || am.actors == null) return;

        EnsureStyle();

        // The clamps keep a bad config value within range, so the radius stays between 5 and 500
        // and the label count between 1 and 60.
        float range = Mathf.Clamp(Cfg.S.DebugOverlayRange.V, 5f, 500f);
        // Compared against the squared distance to avoid a square root per actor; a 100 range
        // gives r2 = 10000.
        float r2 = range * range;
        int budget = Mathf.Clamp(Cfg.S.DebugOverlayMaxLabels.V, 1, 60);
        var camPos = cam.transform.position;

        int drawn = 0;
        // Stops once the budget is used up, so bots later in the actor list get no label when many
        // are in range.
        for (int i = 0; i < am.actors.Count && drawn < budget; i++)
        {
            var a = am.actors[i];
            if (a == null || a.dead || a.isDeactivated || !a.aiControlled) continue;
            if ((a.CenterPosition() - camPos).sqrMagnitude > r2) continue;

            // The 1.1 upward offset places the label above the body centre rather than over the
            // chest.
            var sp = cam.WorldToScreenPoint(a.CenterPosition() + Vector3.up * 1.1f);
            // A non-positive z means the point is behind the camera, and its projected x and y
            // would be mirrored.
            if (sp.z <= 0f) continue;
            // The 200 by 60 pixel band keeps partly visible labels near the edges from vanishing
            // abruptly.
            if (sp.x < -200f || sp.x > Screen.width + 200f || sp.y < -60f || sp.y > Screen.height + 60f)
                continue;

            var ai = a.controller as AiActorController;
            if (ai == null) continue;
            var b = Brains.Get(ai);
            if (b == null) continue;

            string txt = Describe(b, ai, a);
            if (txt == null) continue;

            Vector2 size = _style.CalcSize(new GUIContent(txt));
            // Screen space has y going up while GUI space has y going down, hence the
            // Screen.height flip; subtracting size.y puts the label's bottom at the anchor.
            var rect = new Rect(sp.x - size.x * 0.5f, Screen.height - sp.y - size.y, size.x, size.y);

            // GUI.color is global IMGUI state, so it is put back after each label to keep the tint
            // from leaking into later draws.
            var prev = GUI.color;
            GUI.color = TeamTint(a.team);
            GUI.Label(rect, txt, _style);
            GUI.color = prev;
            drawn++;
        }
    }

    static Color TeamTint(int team)
    {
        // Teams 0 and 1 get a tint; anything else keeps the neutral white.
        if (team == 0) return new Color(0.75f, 0.86f, 1.00f, 1f);
        if (team == 1) return new Color(1.00f, 0.80f, 0.72f, 1f);
        return Color.white;
    }

    /// <summary>
    /// Shared buffer that is reset on every call; this assumes Describe is only reached from the
    /// single GUI thread.
    /// </summary>
    static readonly StringBuilder _sb = new StringBuilder(128);

    static string Describe(Brain b, AiActorController c, Actor a)
    {
        _sb.Length = 0;
        try
        {
            _sb.Append(Personalities.NameOf(b.Type));
            _sb.Append('/');
            _sb.Append(c.skill.ToString());

            if (Cfg.S.SquadTacticsEnabled.V && Cfg.S.FireTeamRoles.V)
            {
                _sb.Append('/');
                _sb.Append(b.Role.ToString());
            }

            // Shown only while a real call has been made: Neutral means "play your
            // personality".
            if (b.Objective != ObjectiveMode.None)
            {
                _sb.Append("  [");
                _sb.Append(b.Objective.ToString().ToUpperInvariant());
                _sb.Append(']');
            }

            _sb.Append("\nmorale ");
            _sb.Append(MoraleSystem.Of(c).ToString("0.00"));

            // Suppression is only shown above a token level.
            float supp = SuppressionSystem.LevelOf(b);
            if (supp > 0.02f)
            {
                _sb.Append("  supp ");
                _sb.Append(supp.ToString("0.00"));
            }

            bool any = false;
            // Each Flag call returns true, so the first flag starts a new line and the rest are
            // joined by spaces on that line.
            if (Time.time < b.HoldUntil)              any = Flag("HOLD", ref any);
            if (SquadSystem.IsBoundingHold(b))        any = Flag("BOUND", ref any);
            if (Time.time < b.StrafeUntil)            any = Flag("CQC", ref any);
            if (Time.time < b.UnstickUntil)           any = Flag("UNSTICK", ref any);
            if (Time.time < b.JamUntil)               any = Flag("JAM", ref any);
            if (Time.time < b.FlankUntil)             any = Flag("FLANK", ref any);
            if (Time.time < b.RetreatUntil)           any = Flag("FALLBACK", ref any);
            if (b.EmplacementTarget != null)          any = Flag("TURRET", ref any);
            // Reading the squad's rule has its own guard so a failure here drops only the AMBUSH
            // tag instead of the whole label.
            try
            {
                if (c.squad != null && c.squad.engagementRule == Squad.EngagementRule.HoldFire)
                    any = Flag("AMBUSH", ref any);
            }
            catch { }

            return _sb.ToString();
        }
        catch { return null; }
    }

    static bool Flag(string name, ref bool any)
    {
        _sb.Append(any ? " " : "\n");
        _sb.Append(name);
        return true;
    }
}
