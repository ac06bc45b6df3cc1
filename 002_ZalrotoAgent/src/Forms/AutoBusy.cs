/*
 * Pairs a form's busy state with a scope: construction calls OnEnterBusy and Dispose calls
 * OnExitBusy, as in a using block.
 */
using System;

namespace Zalroto.Agent.Forms
{
    internal sealed class AutoBusy : IDisposable
    {
        public AutoBusy(IBusyForm busyForm)
        {
            // A null form throws here, before OnEnterBusy is ever called.
            _busyForm = busyForm ?? throw new ArgumentNullException("busyForm");
            _busyForm.OnEnterBusy();
        }

        public void Dispose()
        {
            _busyForm.OnExitBusy();
            _busyForm = null;
        }

        private IBusyForm _busyForm;
    }
}
