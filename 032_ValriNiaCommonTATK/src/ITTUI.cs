/*
 * Contract combining IAppUI and ILoggerGUI for a task view, with handlers for time, timeout, error
 * and progress updates and a CanCancle flag.
 */
using Mimevan.Tools.UI.Local;
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTUI : IAppUI, TorvoLin.ILoggerGUI
    {
        object Task { get; set; }

        bool CanCancle { get; set; }

        void OnTime(int time);

        void OnTimeout(Object param);

        void OnError(Object param);

        void OnProgress(float progress);
    }
}
