/*
 * Cycles the Windows input language when another process asks for it, and reports each change to a
 * display object. The first instance creates that display, shows the current language, and starts
 * an IPC listener whose messages reach ProcessMessage. These are static fields, so later instances
 * reuse them. A change groups installed languages by culture, picks a group with
 * GetKeyboardInputLanguage, then steps within it with GetNextInputLanguage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ClientUtils
{
    public class InputLanguageUtil
    {
        private static ProcessMessageListener mProcessMessageListener = null;

        private static InputLanguageShow mInputLanguageShow = null;

        /// <summary>
        /// Set by the first constructor call to the display's handler; until then it is null, so
        /// callers check it first.
        /// </summary>
        public static Action<InputLanguage> ShowChangeInputLanguage;

        public InputLanguageUtil()
        {
            if (mInputLanguageShow == null)
            {
                mInputLanguageShow = new InputLanguageShow();
                mInputLanguageShow.Show();

                ShowChangeInputLanguage = mInputLanguageShow.ShowChangeInputLanguage;
                ShowChangeInputLanguage(InputLanguage.CurrentInputLanguage);
            }

            if (mProcessMessageListener == null)
            {
                mProcessMessageListener = new ProcessMessageListener(ProcessMessage);
            }

        }

        private void form_InputLanguageChanged(object sender, InputLanguageChangedEventArgs e)
        {
            if (ShowChangeInputLanguage != null)
            {
                ShowChangeInputLanguage(e.InputLanguage);
            }
        }
        
        /// <summary>
        /// Any message holding the key ChangeInputLanguage causes one step, whatever its value;
        /// other or null messages are ignored.
        /// </summary>
        private static void ProcessMessage(Dictionary<string, object> msg)
        {
            if (msg != null && msg.ContainsKey("ChangeInputLanguage"))
            {
                ChangeInputLanguage();
            }
        }

        /// <summary>
        /// Example: en-US [US] and zh-CN [P, Q] with P current. The zh-CN group is picked and Q
        /// becomes current. From Q the en-US group is picked, Q is not in it, so the cycling lookup
        /// wraps to US.
        /// </summary>
        public static void ChangeInputLanguage()
        {
            InputLanguage inputLanguageItem = GetNextInputLanguage(GetKeyboardInputLanguage(GetSystemKeyboardInputLanguage()), true);
            if (inputLanguageItem != null)
            {
                InputLanguage.CurrentInputLanguage = inputLanguageItem;
                if (ShowChangeInputLanguage != null)
                {
                    ShowChangeInputLanguage(inputLanguageItem);
                }
            }
        }

        /// <summary>
        /// Buckets installed languages by culture name, keeping install order within each list.
        /// </summary>
        public static Dictionary<string, List<InputLanguage>> GetSystemKeyboardInputLanguage()
        {
            Dictionary<string, List<InputLanguage>> keyboardInputLanguage = new Dictionary<string, List<InputLanguage>>();
            foreach (InputLanguage inputLanguageItem in InputLanguage.InstalledInputLanguages)
            {
                if (!keyboardInputLanguage.ContainsKey(inputLanguageItem.Culture.Name))
                {
                    keyboardInputLanguage.Add(inputLanguageItem.Culture.Name, new List<InputLanguage>());
                }
                keyboardInputLanguage[inputLanguageItem.Culture.Name].Add(inputLanguageItem);
            }
            return keyboardInputLanguage;
        }

        /// <summary>
        /// Returns the current culture's group if it has a layout after the current one, else the
        /// next group in enumeration order, else the first group. Groups without a later layout are
        /// marked, and the walk stops at the first group that has one or at the current culture's
        /// group. This mutates the passed dictionary.
        /// </summary>
        public static List<InputLanguage> GetKeyboardInputLanguage(Dictionary<string, List<InputLanguage>> languageKeyboard)
        {
            List<InputLanguage> keyboardInputLanguage = null;
            List<string> deleteKeys = new List<string>();
            foreach (KeyValuePair<string, List<InputLanguage>> item in languageKeyboard)
            {
                if (GetNextInputLanguage(item.Value, false) == null)
                {
                    deleteKeys.Add(item.Key);
                    if (InputLanguage.CurrentInputLanguage.Culture.Name == item.Key)
                    {
                        break;
                    }
                    continue;
                }
                keyboardInputLanguage = item.Value;
                break;
            }
            // When every group was marked, none are removed, so the lookup wraps back to the first
            // culture.
            if (languageKeyboard.Count != deleteKeys.Count)
            {
                foreach (string key in deleteKeys)
                {
                    languageKeyboard.Remove(key);
                }
            }
            foreach (KeyValuePair<string, List<InputLanguage>> item in languageKeyboard)
            {
                keyboardInputLanguage = item.Value;
                break;
            }
            return keyboardInputLanguage;
        }


        /// <summary>
        /// With isCycle false, null means the current layout is absent or last, which is the test
        /// GetKeyboardInputLanguage relies on. With isCycle true that case yields the first entry.
        /// Null or empty input gives null.
        /// </summary>
        public static InputLanguage GetNextInputLanguage(List<InputLanguage> inputKeyboard, bool isCycle)
        {
            if (inputKeyboard == null || inputKeyboard.Count == 0)
            {
                return null;
            }
            InputLanguage nextInputLanguage = null;
            bool bFind = false;
            foreach (InputLanguage inputLanguageItem in inputKeyboard)
            {
                // Matching is by layout name, so all entries sharing it are skipped and the one
                // after them is taken.
                if (InputLanguage.CurrentInputLanguage.LayoutName == inputLanguageItem.LayoutName)
                {
                    bFind = true;
                    continue;
                }
                if (bFind)
                {
                    nextInputLanguage = inputLanguageItem;
                    break;
                }
            }
            if (nextInputLanguage == null && isCycle)
            {
                nextInputLanguage = inputKeyboard[0];
            }
            return nextInputLanguage;
        }
    }
}
