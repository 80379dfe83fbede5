using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchPathX : GameTest
{
    ITestOutputHelper o; public ScratchPathX(ITestOutputHelper o) { this.o = o; }
    static Vector2[] B(float a, float b, float c, float d) { return new[]{new Vector2(a,b),new Vector2(c,b),new Vector2(c,d),new Vector2(a,d)}; }
    [Fact]
    public void Trace()
    {
        var go = new GameObject("m"); var map = go.AddComponent<PolyNav2D>();
        map.obstacles.Add(B(2,4.5f,5,9)); map.obstacles.Add(B(-1,5.5f,1.5f,8));
        Vector2 s = new Vector2(-9,3), e = new Vector2(6,8);
        var canSee = typeof(PolyNav2D).GetMethod("CanSee", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var addCorners = typeof(PolyNav2D).GetMethod("AddCorners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var all = new List<PolyNav2D.PathNode>();
        foreach (var poly in map.obstacles) addCorners.Invoke(map, new object[]{poly, all});
        var sn = new PolyNav2D.PathNode(s); var en = new PolyNav2D.PathNode(e); all.Add(sn); all.Add(en);
        int endIndex = all.Count - 1;
        for (int i = 0; i < endIndex; i++) { for (int j = i + 1; j < endIndex; j++) if ((bool)canSee.Invoke(map, new object[]{all[i].pos, all[j].pos})) { all[i].links.Add(j); all[j].links.Add(i); }
            if ((bool)canSee.Invoke(map, new object[]{all[i].pos, e})) all[i].links.Add(endIndex); }
        for (int i = 0; i < all.Count; i++) o.WriteLine(i + " " + all[i].pos.x + "," + all[i].pos.y + " links " + string.Join(",", all[i].links));
        var astar = typeof(PolyNav2D).Assembly.GetType("AStar");
        Vector2[] got = null;
        var it = (IEnumerator)astar.GetMethod("CalculatePath").Invoke(null, new object[]{sn, en, all, (Action<Vector2[]>)(p => got = p)});
        map.StartCoroutine(it); Engine.RunUntil(() => got != null, 5f);
        for (int i = 0; i < all.Count; i++) o.WriteLine(i + " g " + all[i].gCost + " h " + all[i].hCost + " parent " + all.IndexOf(all[i].parent));
    }
}
