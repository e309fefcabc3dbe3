/*
 * Disposable WinForms-facing contract with a settable Tag object and ContextMenuStrip, plus
 * parameterless OnClick, OnDoubleClick and BeforeShowCMS hooks.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools;

namespace ValriNia
{
    public interface ITDN : IDisposable
    {
        Object Tag
        {
            get;
            set;
        }

        ContextMenuStrip ContextMenuStrip
        {
            get;
            set;
        }

        void OnClick();

        void OnDoubleClick();

        void BeforeShowCMS();
    }
}
