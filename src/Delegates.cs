/*
 * Declares four event delegate types, each taking a sender and EventArgs.
 */
namespace SelvoVan.EmailConfigurationControl
{
    using System;

    public delegate void AddNewEvent(object sender, EventArgs e);

    public delegate void DeleteEvent(object sender, EventArgs e);

    public delegate void EditEvent(object sender, EventArgs e);

    public delegate void RowSelectedEvent(object sender, EventArgs e);
}
