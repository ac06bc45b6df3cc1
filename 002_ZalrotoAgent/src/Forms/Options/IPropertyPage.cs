using System;

namespace Zalroto.Agent.Forms.Options
{
    /// <summary>
    /// One page of OptionsForm. Modified tells whether the page holds edits not yet applied, and
    /// ModifiedChanged is raised each time it flips. OnApply stores the edits and returns false to
    /// keep the dialog open.
    /// </summary>
    internal interface IPropertyPage
    {
        bool Modified { get; }

        event EventHandler ModifiedChanged;

        bool OnApply();
    }
}
