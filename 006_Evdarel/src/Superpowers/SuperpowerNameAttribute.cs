/*
 * Empty Unity PropertyAttribute that carries no data or behaviour of its own.
 */
using UnityEngine;

namespace Evdarel.Superpowers
{
	public class SuperpowerNameAttribute : PropertyAttribute
	{
	}
}
