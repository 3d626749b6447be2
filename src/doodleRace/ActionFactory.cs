using System.Collections.Generic;
using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// The booster kinds a pickup can give. create() registers them once per race; a car's pickup
	/// takes a fresh copy of a random one.
	/// </summary>
	public static class ActionFactory
	{
		private static readonly List<BoosterAction> _actions = new List<BoosterAction>();

		public static void create()
		{
			_actions.Clear();
			_actions.Add(new BoosterAction("Nitro", 1, nitro));
			_actions.Add(new BoosterAction("Jump", 1, jump));
		}

		/// <summary>
		/// A fresh copy of a random registered booster, or null when none is registered.
		/// </summary>
		public static BoosterAction getRandomAction()
		{
			if(_actions.Count == 0)
			{
				return null;
			}

			BoosterAction action = _actions[Random.Range(0, _actions.Count)];
			return new BoosterAction(action.name, action.count, action.effect);
		}

		/// <summary>
		/// A short speed boost: CAR_NITRO_POWER times the acceleration and top speed for
		/// CAR_NITRO_TIME seconds.
		/// </summary>
		private static void nitro(Car car)
		{
			car.Nitro(GlobalSettings.CAR_NITRO_POWER, GlobalSettings.CAR_NITRO_TIME);
		}

		/// <summary>
		/// One fixed step of the booster force, as an upward kick of the car's velocity.
		/// </summary>
		private static void jump(Car car)
		{
			car._rigidbody.velocity += GlobalSettings.BOOSTER_FORCE * Time.fixedDeltaTime;
		}
	}
}
