/*
 * Wraps the stock date-time editor so the user edits a UTC value in local time, and the result is
 * converted back to UTC.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace WelvaLix.Tools.ServiceBusTester
{
    public class DateTimeEditor2 : DateTimeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            return ((DateTime)base.EditValue(context, provider, ((DateTime)value).ToLocalTime())).ToUniversalTime();
        }
    }
}
