/*
 * Returns the first key, in ascending KeyCode value order, that went down this frame, or None when
 * no key did.
 */
using System;
using UnityEngine;

namespace Evdarel.InputUtilities
{
	public static class KeyUtilities
	{
		#region Members

		private static readonly KeyCode[] AllKeys = (KeyCode[]) Enum.GetValues(typeof(KeyCode));

		#endregion


		#region Interface

		public static KeyCode GetCurrentKey()
		{
			for (int i = 0; i < AllKeys.Length; ++i)
			{
				if (Input.GetKeyDown(AllKeys[i]))
				{
					return AllKeys[i];
				}
			}

			return KeyCode.None;
		}

		#endregion
	}
}
