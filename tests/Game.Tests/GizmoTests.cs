/*
 * Checks the gizmos drawn by the waypoint and spawn-point scripts. Shapes returned by
 * Host.DrawGizmos are filtered by kind and compared by count, position, radius and colour, in the
 * order they were drawn.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Scene;

public class GizmoTests
{
    static List<Gizmos.Shape> Kind(List<Gizmos.Shape> shapes, string kind)
    {
        // Where keeps draw order, which the index-based assertions below rely on.
        return shapes.Where(s => s.kind == kind).ToList();
    }

    [Fact]
    public void TheTrackDrawsItsWaypointLoopAndTheSelectedCarItsPath()
    {
        GameRun.Start();
        RaceScene race = RaceScene.Load();
        // Drawing renames the waypoint back to Waypoint_3, its place in the list plus one.
        race.waypoints[2].name = "Corner";
        List<Gizmos.Shape> shapes = Host.DrawGizmos(race.player.gameObject);

        Assert.Equal("Waypoint_3", race.waypoints[2].name);
        List<Gizmos.Shape> spheres = Kind(shapes, "Sphere");
        List<Gizmos.Shape> lines = Kind(shapes, "Line");
        Assert.Equal(8, spheres.Count);
        // Each waypoint draws three lines and the path adds seven more: 8 × 3 + 7 = 31. Line i*3
        // runs from the previous waypoint, so waypoint 0's line comes from waypoint 7 and closes
        // the loop.
        Assert.Equal(8 * 3 + 7, lines.Count);
        for (int i = 0; i < 8; i++)
        {
            Vector3 at = race.waypoints[i].transform.position;
            Assert.Equal(at, spheres[i].from);
            // Colour steps from blue toward red by (i + 1) / 9: 1/9 for the first waypoint, 8/9
            // for the last.
            Assert.Equal(Color.Lerp(Color.blue, Color.red, (i + 1) / 9f), spheres[i].color);
            Assert.Equal(race.waypoints[(i + 7) % 8].transform.position, lines[i * 3].from);
            Assert.Equal(at, lines[i * 3].to);
            Assert.True(Vector3.Distance(at, lines[i * 3 + 1].to) > 3.4f);
        }
        for (int i = 1; i < 8; i++)
        {
            // The last seven lines end two units above waypoints 1 to 7.
            Assert.Equal(race.waypoints[i].transform.position + Vector3.up * 2f, lines[24 + i - 1].to);
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HandSetNamesStayWithoutNameCorrectionCoincidentPointsGetNoArrowHeadAndSpawnPointsAreColoured()
    {
        GameRun.Start();
        DrawWaypoints waypoints = Add<DrawWaypoints>(null, "Waypoints");
        waypoints.nameCorrection = false;
        GameObject start = Obj(waypoints.transform, "Start");
        // Both waypoints sit at the origin, so each segment gets its line but no arrow head: two
        // lines in all.
        Obj(waypoints.transform, "Bridge");
        DrawSpawnPoints spawn = Add<DrawSpawnPoints>(null, "SpawnPoints");
        spawn.startColor = Color.white;
        for (int i = 0; i < 4; i++)
        {
            Obj(spawn.transform, "Grid").transform.position = new Vector3(i * 3f, 0f, 5f);
        }

        List<Gizmos.Shape> shapes = Host.DrawGizmos();
        Assert.Equal("Start", start.name);
        Assert.Equal(2, Kind(shapes, "Line").Count);
        List<Gizmos.Shape> wire = Kind(shapes, "WireSphere");
        Assert.Equal(4, wire.Count);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(new Vector3(i * 3f, 0f, 5f), wire[i].from);
            Assert.Equal(1f, wire[i].radius);
            // Colour steps from white toward red by i / 4: 0, 0.25, 0.5, 0.75.
            Assert.Equal(Color.Lerp(Color.white, Color.red, i / 4f), wire[i].color);
        }
    }
}
