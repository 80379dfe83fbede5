using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchPathZ : GameTest
{
    ITestOutputHelper o; public ScratchPathZ(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Compare()
    {
        var go = new GameObject("m"); var map = go.AddComponent<PolyNav2D>();
        var canSee = typeof(PolyNav2D).GetMethod("CanSee", BindingFlags.NonPublic | BindingFlags.Instance);
        var addCorners = typeof(PolyNav2D).GetMethod("AddCorners", BindingFlags.NonPublic | BindingFlags.Instance);
        var inside = typeof(PolyNav2D).GetMethod("InsideObstacle", BindingFlags.NonPublic | BindingFlags.Instance);
        var rng = new System.Random(1); int bad = 0, total = 0;
        for (int trial = 0; trial < 200000; trial++)
        {
            map.obstacles.Clear();
            int n = rng.Next(2, 4);
            for (int k = 0; k < n; k++) { float x = rng.Next(-16,16)*0.5f, y=rng.Next(-16,16)*0.5f, w=rng.Next(1,10)*0.5f, h=rng.Next(1,10)*0.5f;
                map.obstacles.Add(new[]{new Vector2(x,y),new Vector2(x+w,y),new Vector2(x+w,y+h),new Vector2(x,y+h)}); }
            Vector2 s = new Vector2(rng.Next(-10,10),rng.Next(-10,10)), e = new Vector2(rng.Next(-10,10),rng.Next(-10,10));
            if ((bool)inside.Invoke(map, new object[]{s}) || (bool)inside.Invoke(map, new object[]{e})) continue;
            Vector2[] got = null; bool done = false;
            map.FindPath(s, e, p => { got = p; done = true; });
            Engine.RunUntil(() => done, 5f);
            // dijkstra
            var nodes = new List<PolyNav2D.PathNode>();
            foreach (var poly in map.obstacles) addCorners.Invoke(map, new object[]{poly, nodes});
            var pts = new List<Vector2>(); foreach (var nd in nodes) pts.Add(nd.pos); int si = pts.Count; pts.Add(s); pts.Add(e);
            var dist = new float[pts.Count]; var fin = new bool[pts.Count];
            for (int i = 0; i < dist.Length; i++) dist[i] = float.MaxValue; dist[si] = 0;
            for (int it = 0; it < pts.Count; it++) { int u=-1; for (int i=0;i<pts.Count;i++) if(!fin[i]&&(u<0||dist[i]<dist[u])) u=i; if (dist[u]==float.MaxValue) break; fin[u]=true;
                for (int v=0; v<pts.Count; v++) if(!fin[v] && (bool)canSee.Invoke(map,new object[]{pts[Math.Min(u,v)],pts[Math.Max(u,v)]})) { float d=dist[u]+(pts[u]-pts[v]).magnitude; if(d<dist[v]) dist[v]=d; } }
            float best = dist[pts.Count-1];
            float len = -1; if (got != null) { len = 0; for (int i = 1; i < got.Length; i++) len += (got[i]-got[i-1]).magnitude; }
            total++;
            if ((got == null) != (best == float.MaxValue) || (got != null && len > best + 0.3f)) { bad++; if (bad < 8) { o.WriteLine("trial " + trial + " len " + len + " best " + best + " s " + s.x+","+s.y + " e " + e.x+","+e.y); foreach (var poly in map.obstacles) o.WriteLine("  box " + poly[0].x + "," + poly[0].y + " " + poly[2].x + "," + poly[2].y); } }
        }
        o.WriteLine("bad " + bad + " / " + total);
    }
}
