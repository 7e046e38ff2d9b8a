// Stand-in for Unity's renderer: a text screen that lists what the last frame drew, in screen
// pixels with the origin at the top left: each GUI draw (deepest first), each visible sprite or renderer (nearest
// last), and the music and sounds playing.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class TextScreen
    {
        private static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        private static string R(Rect r) => $"[{F(r.x)},{F(r.y)} {F(r.width)}x{F(r.height)}]";

        public static string Render()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"== frame {Engine.FrameCount}, {F(Time.time)} s, scene {Engine.LoadedLevel} {Engine.LoadedLevelName}, {Screen.width}x{Screen.height}");
            foreach (var d in GUI.LastFrame.OrderByDescending(d => d.Depth))
            {
                sb.Append($"gui {d.Kind} {R(d.Screen)} alpha {F(d.Alpha)}");
                if (d.Texture != null) sb.Append(" texture " + d.Texture);
                if (!string.IsNullOrEmpty(d.Text)) sb.Append(" \"" + d.Text + "\"");
                if (d.Rotation != 0) sb.Append(" rotated " + F(d.Rotation));
                if (!d.Enabled) sb.Append(" disabled");
                sb.AppendLine();
            }
            var cam = Camera.main;
            // Sprites are listed only when a camera is tagged as main; Unity renders through any
            // enabled camera, whatever its tag.
            if (cam != null)
            {
                var items = Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.renderer)
                    .Where(r => r != null && r.enabled && r.Size.magnitude > 0 && r.transform.position.z > cam.transform.position.z)
                    .Select(r =>
                    {
                        var s = r.transform.lossyScale;
                        var c = r.transform.position + new Vector3(r.Center.x * s.x, r.Center.y * s.y, 0);
                        var half = new Vector3(Math.Abs(r.Size.x * s.x), Math.Abs(r.Size.y * s.y), 0) / 2;
                        Vector3 a = cam.WorldToScreenPoint(c - half), b = cam.WorldToScreenPoint(c + half);
                        return (r, rect: new Rect(a.x, Screen.height - b.y, b.x - a.x, b.y - a.y), z: r.transform.position.z);
                    }).OrderByDescending(i => i.z).ToList();
                var view = new Rect(0, 0, Screen.width, Screen.height);
                foreach (var i in items)
                {
                    // A sprite lying wholly inside a nearer opaque one is left out here; Unity
                    // still draws it, and the nearer sprite hides it.
                    bool covered = items.Any(o => o.z < i.z && o.r.Tint.a >= 1 && Inside(i.rect, o.rect));
                    bool seen = i.rect.x < view.width && i.rect.y < view.height && i.rect.x + i.rect.width > 0 && i.rect.y + i.rect.height > 0;
                    if (covered || !seen || i.r.Tint.a <= 0) continue;
                    var sprite = (i.r as SpriteRenderer)?.sprite;
                    sb.AppendLine($"sprite {i.r.gameObject.name} {R(i.rect)} colour {i.r.Tint} z {F(i.z)}" + (sprite != null ? " texture " + sprite.name : string.Empty));
                }
            }
            var sources = Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<AudioSource>()).ToList();
            foreach (var m in sources.Where(s => s.loop && s.isPlaying)) sb.AppendLine("music " + m.clip.name);
            foreach (var n in sources.SelectMany(s => s.Sounding())) sb.AppendLine("sound " + n);
            return sb.ToString();
        }

        private static bool Inside(Rect a, Rect b) => a.x >= b.x && a.y >= b.y && a.x + a.width <= b.x + b.width && a.y + a.height <= b.y + b.height;
    }
}
