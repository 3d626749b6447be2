using System;

/// <summary>
/// An action booster held by a car: its kind, the uses left and what one use does to the car.
/// </summary>
public class BoosterAction {

    /// <summary>
    /// The kind; the action button's sprite is named "action_" + name.
    /// </summary>
    public string name;

    public int count;

    public Action<Car> effect;

    public BoosterAction(string name, int count, Action<Car> effect) {
        this.name = name;
        this.count = count;
        this.effect = effect;
    }

}
