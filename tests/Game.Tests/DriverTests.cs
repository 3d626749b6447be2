/*
 * Checks the computer driver on "02-country_road": following the path for a lap, wrong-way events,
 * steering round obstacles, being rescued when stuck, and speed rescaled by the gap to the player.
 * Race loads the track with the given number of opponents and waits until the player's AI takes
 * control.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

public class DriverTests
{
    static RaceScene Race(int opponents = 1)
    {
        GameRun.Start();
        RaceScene race = RaceScene.Load("02-country_road", opponents, 2);
        Assert.True(Host.RunUntil(() => race.player.GetAI().isControlled, 10f));
        return race;
    }

    [Fact]
    public void ComputerCarFollowsThePathAndCompletesALap()
    {
        RaceScene race = Race();
        AI ai = race.opponents[0].GetAI();
        List<string> checkpoints = new List<string>();
        // Each checkpoint is logged as "waypoint/lap".
        ai.OnCheckPoint += a => checkpoints.Add(a.currentPathWaypoint + "/" + a.racer.lap);
        float left = race.raceManager.GetDistToEndRace(ai.racer);
        // Loops until the car is in lap 1 or later and past waypoint 0. The distance left must
        // fall every half second, and the lap must finish within 40 s of game time.
        while (ai.racer.lap == 0 || ai.currentPathWaypoint == 0)
        {
            Host.Run(0.5f);
            float now = race.raceManager.GetDistToEndRace(ai.racer);
            Assert.True(now < left, now + " after " + left + " at waypoint " + ai.currentPathWaypoint);
            left = now;
            Assert.True(Time.time < 40f);
        }
        // The path has eight waypoints, 0 to 7, and lap 1 starts back at 0.
        Assert.Equal("0/0 1/0 2/0 3/0 4/0 5/0 6/0 7/0 0/1 1/1", string.Join(" ", checkpoints));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FacingACornerItSlowsAndTurnedRoundItReportsWrongWay()
    {
        RaceScene race = Race();
        AI ai = race.opponents[0].GetAI();
        int wrong = 0, right = 0;
        ai.OnWrongWay += (sender, e) => wrong++;
        ai.OnRightWay += (sender, e) => right++;
        // Six seconds of normal driving give only right-way events.
        Host.Run(6f);
        Assert.True(wrong == 0 && right > 0);
        Quaternion heading = ai.transform.rotation;
        float speed = race.opponents[0].GetSpeed();
        // Turned 90 degrees off its heading, the car slows within 0.2 s.
        ai.transform.rotation = Quaternion.AngleAxis(90f, Vector3.up) * heading;
        Host.Run(0.2f);
        Assert.True(race.opponents[0].GetSpeed() < speed);
        ai.transform.rotation = heading;
        // After the heading is restored and the count cleared, turning 180 degrees gives wrong-way
        // events within 0.1 s and no right-way event.
        right = 0;
        ai.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up) * ai.transform.rotation;
        Host.Run(0.1f);
        Assert.True(wrong > 0 && right == 0);
    }

    [Fact]
    public void HarmfulObstaclesAheadTurnItAwayAndPickupsToward()
    {
        RaceScene race = Race();
        AI ai = race.opponents[0].GetAI();
        // At the origin and facing +z, the x of the heading from Avoid tells the swerve direction:
        // negative is left, positive is right.
        ai.transform.position = Vector3.zero;
        ai.transform.rotation = Quaternion.identity;
        Obstacle rock = Scene.Add<Obstacle>(null, "Rock");
        Car car = race.player;
        // The list also holds a null entry, and Avoid must pass over it without error.
        ai.neighbors = new List<Obstacle> { null, rock, car };
        car.transform.position = new Vector3(0f, 0f, -100f);
        // Only one obstacle is placed ahead at a time, and it is moved back 100 units behind
        // afterwards so it can't affect the next call.
        float Swerve(Obstacle obstacle, float x, float z)
        {
            obstacle.transform.position = new Vector3(x, 0f, z);
            Vector3 heading = ai.Avoid(Vector3.forward);
            obstacle.transform.position = new Vector3(0f, 0f, -100f);
            return heading.x;
        }
        // A harmful rock slightly right and ahead turns the car left, one slightly left turns it
        // right, and a positive rock draws it toward itself.
        Assert.True(Swerve(rock, 0.5f, 20f) < -0.4f);
        Assert.True(Swerve(rock, -0.5f, 10f) > 0.4f);
        rock.isPositive = true;
        Assert.True(Swerve(rock, 0.5f, 20f) > 0.4f);
        rock.isPositive = false;
        // The player's car causes a swerve at distance 10 but not at 20. Rocks behind the car, or
        // 40 ahead, give no swerve at all.
        Assert.True(Swerve(car, 0.5f, 10f) < -0.4f);
        Assert.Equal(0f, Swerve(car, 0.5f, 20f));
        Assert.Equal(0f, Swerve(rock, 0.5f, -10f));
        Assert.Equal(0f, Swerve(rock, 0.5f, 40f));
    }

    [Fact]
    public void StuckCarAsksForHelpAndIsPutBackOnThePath()
    {
        RaceScene race = Race();
        AI ai = race.opponents[0].GetAI();
        int help = 0;
        ai.OnHelpMe += () => help++;
        // The car is stopped at the origin after reaching waypoint 2. No help is asked within 7.5
        // s, and one call comes in the next second.
        Assert.True(Host.RunUntil(() => ai.currentPathWaypoint == 2, 20f));
        race.opponents[0].enabled = false;
        race.opponents[0]._rigidbody.velocity = Vector3.zero;
        ai.transform.position = Vector3.zero;
        Host.Run(7.5f);
        Assert.Equal(0, help);
        Assert.True(Host.RunUntil(() => help == 1, 1f));
        // The rescue puts the car on waypoint 2 and sets all three waypoint counters to 2.
        Assert.Equal(race.waypoints[2].transform.position, ai.transform.position);
        Assert.Equal("2 2 2", ai.currentCarWaypoint + " " + ai.currentAIWaypoint + " " + ai.currentPathAIWaypoint);
    }

    [Fact]
    public void CheatRescalesComputerCarsByTheGapToThePlayer()
    {
        RaceScene race = Race(2);
        Car ahead = race.opponents[0], behind = race.opponents[1];
        // behind's curSpeed of 0.5 is the difficulty factor that appears in both expected maximum
        // speeds.
        behind.carslot.curSpeed = 0.5f;
        race.raceManager.playerRacer.lap = 1;
        Host.Run(4f);
        // A player a lap ahead gives the cup's upper factor (1.1), times the car's difficulty (0.5).
        Assert.Equal(7800f * 1.1f * 0.5f, ahead.maxSpeed, 1f);
        Assert.Equal(11900f * 1.1f * 0.5f, behind.maxSpeed, 1f);
        race.raceManager.playerRacer.lap = 0;
        behind.GetAI().racer.lap = 1;
        Host.Run(4f);
        // An AI a lap ahead of the player gets the lower factor, 0.9.
        Assert.Equal(11900f * 0.9f * 0.5f, behind.maxSpeed, 1f);
        // Once the player has finished, the rescaling stops, and the speed keeps its last value
        // even after the lap goes back to 0.
        race.raceManager.playerRacer.finished = true;
        behind.GetAI().racer.lap = 0;
        Host.Run(4f);
        Assert.Equal(11900f * 0.9f * 0.5f, behind.maxSpeed, 1f);
    }
}
