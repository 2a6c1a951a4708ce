/*
 * A health bar that takes all of its behaviour from SliderPrototype and adds nothing.
 */
using UnityEngine;

public class HealthBar : SliderPrototype
{
}
