namespace Zalroto.Agent.Forms
{
    /// <summary>
    /// A form that AutoBusy switches into a busy state for the length of a lengthy operation and
    /// back again.
    /// </summary>
    internal interface IBusyForm
    {
        void OnEnterBusy();

        void OnExitBusy();
    }
}
