using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchPathY : GameTest
{
    ITestOutputHelper o; public ScratchPathY(ITestOutputHelper o) { this.o = o; }
    static Vector2[] B(float a, float b, float c, float d) { return new[]{new Vector2(a,b),new Vector2(c,b),new Vector2(c,d),new Vector2(a,d)}; }
    void Case(string name, Vector2 s, Vector2 e, params Vector2[][] boxes)
    {
        var go = new GameObject("m"); var map = go.AddComponent<PolyNav2D>();
        map.obstacles.AddRange(boxes);
        Vector2[] got = null; bool done = false;
        map.FindPath(s, e, p => { got = p; done = true; });
        Engine.RunUntil(() => done, 5f);
        float len = 0; string r = ""; for (int i = 0; i < got.Length; i++) { r += got[i].x + "," + got[i].y + " ; "; if (i > 0) len += (got[i]-got[i-1]).magnitude; }
        o.WriteLine(name + " " + len + " " + r);
        var canSee = typeof(PolyNav2D).GetMethod("CanSee", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var addCorners = typeof(PolyNav2D).GetMethod("AddCorners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var nodes = new List<PolyNav2D.PathNode>();
        foreach (var poly in map.obstacles) addCorners.Invoke(map, new object[]{poly, nodes});
        var pts = new List<Vector2>(); foreach (var nd in nodes) pts.Add(nd.pos); int si = pts.Count; pts.Add(s); pts.Add(e);
        var dist = new float[pts.Count]; var fin = new bool[pts.Count]; var par = new int[pts.Count];
        for (int i = 0; i < dist.Length; i++) dist[i] = float.MaxValue; dist[si] = 0;
        for (int it = 0; it < pts.Count; it++) { int u=-1; for (int i=0;i<pts.Count;i++) if(!fin[i]&&(u<0||dist[i]<dist[u])) u=i; if (dist[u]==float.MaxValue) break; fin[u]=true;
            for (int v=0; v<pts.Count; v++) if(!fin[v] && (bool)canSee.Invoke(map,new object[]{pts[Math.Min(u,v)],pts[Math.Max(u,v)]})) { float d=dist[u]+(pts[u]-pts[v]).magnitude; if(d<dist[v]) {dist[v]=d; par[v]=u;} } }
        string q = ""; for (int v = pts.Count-1; v != si; v = par[v]) q = pts[v].x+","+pts[v].y+" ; " + q;
        o.WriteLine("  dijkstra " + dist[pts.Count-1] + " " + q);
    }
    [Fact]
    public void All()
    {
        Case("16089all", new Vector2(-9,3), new Vector2(6,8), B(2,4.5f,5,9), B(3.5f,-4.5f,5.5f,-4), B(-1,5.5f,1.5f,8));
        Case("16089two", new Vector2(-9,3), new Vector2(6,8), B(2,4.5f,5,9), B(-1,5.5f,1.5f,8));
        Case("37259all", new Vector2(-2,3), new Vector2(-3,-9), B(-4,-4,0.5f,-3.5f), B(6,1,7,3), B(-5.5f,-8,-1,-5));
        Case("37259two", new Vector2(-2,3), new Vector2(-3,-9), B(-4,-4,0.5f,-3.5f), B(-5.5f,-8,-1,-5));
        Case("60400two", new Vector2(9,-1), new Vector2(-8,-2), B(0,-3,3,-1.5f), B(0,-2.5f,0.5f,0), B(-3.5f,-2.5f,-3,1));
    }
}
