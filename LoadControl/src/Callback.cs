/*
 * Declares a callback with the standard event-handler signature, used here for interface-change
 * notifications.
 */
using System;

internal delegate void ActionCallback(object sender, EventArgs e);
