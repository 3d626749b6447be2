/*
 * Checks that a car's "Spoiler" part is knocked off only by a collision on its own collider whose
 * speed along the contact normal exceeds the destroy power. Hit builds a collision with a wall,
 * sends OnCollisionEnter to the car and returns the spoiler, whose active state tells whether it
 * broke.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class CarPartTests
{
    static GameObject Hit(Car car, Vector3 relativeVelocity, Collider part)
    {
        Collider other = Scene.Add<SphereCollider>(null, "Wall");
        // One contact with normal Vector3.back on the given collider, so the z part of the
        // relative velocity is the part along the normal.
        ContactPoint[] contacts = { new ContactPoint(Vector3.back, part) };
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(relativeVelocity, contacts, other));
        return car.transform.Find("Spoiler").gameObject;
    }

    [Fact]
    public void FastHitOnThePartBreaksIt()
    {
        GameRun.Start();
        Car car = RaceScene.Load().player;
        // 6.5 along the normal is above 6, so the spoiler is deactivated.
        Assert.False(Hit(car, new Vector3(0f, 0f, 6.5f), car.transform.Find("Spoiler").GetComponent<Collider>()).activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SlowHitOrHitOnAnotherColliderKeepsIt()
    {
        GameRun.Start();
        Car car = RaceScene.Load().player;
        Collider spoiler = car.transform.Find("Spoiler").GetComponent<Collider>();
        // Speed 10 at 60 degrees to the normal is 5 along it, below the destroy power of 6.
        Assert.True(Hit(car, new Vector3(10f * Mathf.Sin(Mathf.PI / 3f), 0f, 5f), spoiler).activeSelf);
        // Exactly 6 keeps the part, so the power has to be exceeded, not just met.
        Assert.True(Hit(car, new Vector3(0f, 0f, 6f), spoiler).activeSelf);
        // Even a hit at 50 leaves the spoiler when the contact is on the car's own collider.
        Assert.True(Hit(car, new Vector3(0f, 0f, 50f), car.GetComponent<Collider>()).activeSelf);
    }
}
