/*
 * Listener that holds an id, two flags and a callback, and invokes the callback when it is
 * triggered with a message.
 */
using System;
using NLog;

namespace TorvoLin {

    public class TBaseMessageListener : ITMessageListener, IDisposable {

        private string __Id;

        public string Id {
            get {
                return this.__Id;
            }
            set {
                this.__Id = value;
            }
        }

        /// <summary>
        /// Name reads and writes the same field as Id, so setting either one changes both.
        /// </summary>
        public string Name {
            get {
                return this.__Id;
            }
            set {
                this.__Id = value;
            }
        }

        private bool __Enable = true;

        public bool Enable
        {
            get {
                return this.__Enable;
            }
            set {
                this.__Enable = value;
            }
        }

        private bool __DisposeOnTriggered = false;

        public bool DisposeOnTriggered {
            get {
                return this.__DisposeOnTriggered;
            }
            set {
                this.__DisposeOnTriggered = value;
            }
        }

        private Action<ITMessage> __Trigger;

        public Action<ITMessage> Trigger {
            get {
                return this.__Trigger;
            }
            set {
                this.__Trigger = value;
            }
        }

        /// <summary>
        /// Does nothing when no Trigger is set; subclasses can override this to act without a
        /// delegate.
        /// </summary>
        public virtual void OnTrigger (ITMessage param) {
            if (this.__Trigger != null) {
                this.__Trigger(param);
            }
        }

        /// <summary>
        /// Clears Id and Trigger, so OnTrigger does nothing afterwards; Enable and
        /// DisposeOnTriggered keep their values.
        /// </summary>
        public virtual void Dispose () {
            this.__Id = null;
            this.__Trigger = null;
        }
    }
}
