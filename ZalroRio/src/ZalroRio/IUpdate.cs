/*
 * A single handler with the EventHandler signature, so it can subscribe directly to events.
 */
using System;

namespace ZalroRio
{
    public interface IUpdate
    {
        void UpdateTreeView(object sender, EventArgs e);
    }
}
