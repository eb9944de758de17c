/*
 * Shows an exception in a modal error form, then disposes the form once the dialog closes.
 */
namespace QualeTor
{
    using System;

    public static class YUExceptionHandler
    {
        public static void HandlerErr(Exception ex)
        {
            frmErrorMessage message = new frmErrorMessage();
            message.LoadData(ex);
            message.ShowDialog();
            message.Dispose();
        }
    }
}
