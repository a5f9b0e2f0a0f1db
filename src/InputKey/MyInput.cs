/*
 * Lets a key press count once per frame: after the first matching key-down query succeeds, later
 * queries return false until a frame with no new key press.
 */
using UnityEngine;

namespace InputKey
{
    public static class MyInput
    {
        private static bool isCheck_Input = false;

        public static bool MyInputKeyDown(KeyCode key)
        {
            if (!Input.anyKeyDown)
            {
                isCheck_Input = false;
            }
            if (!isCheck_Input && Input.GetKeyDown(key))
            {
                isCheck_Input = true;
                return true;
            }
            return false;
        }
    }
}
