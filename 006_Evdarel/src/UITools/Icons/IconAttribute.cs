/*
 * Marks fields with a Unity PropertyAttribute, so that a property drawer can target them.
 */
using UnityEngine;

namespace Evdarel.UITools.Icons
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class IconAttribute : PropertyAttribute
	{
	}
}
