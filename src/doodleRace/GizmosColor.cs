/*
 * Shared gizmo colours: red and yellow at 0.15 alpha, so overlapping scene shapes stay
 * see-through.
 */
using UnityEngine;

namespace doodleRace {

    public class GizmosColor {

        public static readonly Color red = new Color(1f, 0f, 0f, 0.15f);

        public static readonly Color yellow = new Color(1f, 1f, 0f, 0.15f);

    }

}
