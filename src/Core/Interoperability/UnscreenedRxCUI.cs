/*
 * Immutable record of an RxCUI paired with its unscreened counterpart and a description, with all
 * values fixed at construction.
 */
using System;

namespace BrimeDex.DIF4.Core.Interoperability
{
    [Serializable]
    public sealed class UnscreenedRxCUI
    {
        /// <summary>
        /// The empty-string defaults are always replaced by the constructor's arguments, so a null
        /// argument leaves its property null.
        /// </summary>
        private string _rxCUI = "";
        private string _rxCUIUnscreened = "";
        private string _description = "";

        public UnscreenedRxCUI(string rxCUI, string rxCUIUnscreened, string description)
        {
            this._rxCUI = rxCUI;
            this._rxCUIUnscreened = rxCUIUnscreened;
            this._description = description;
        }

        public string RxCUI
        {
            get
            {
                return _rxCUI;
            }
        }

        public string RxCUIUnscreened
        {
            get
            {
                return _rxCUIUnscreened;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }
    }
}
