using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;

namespace CV4.Interface.PopUps
{
    /// <summary>
    /// Controller for appointment form.
    /// </summary>
    public class FrmAppointmentDetailFormController : AppointmentFormController  
    {
        /// <summary>
        /// Initializes a new instance of the AppointmentEditForm.FrmAppointmentDetailFormController class.
        /// </summary>
        /// <param name="control">An object that implements the <see cref="T:DevExpress.XtraScheduler.ISchedulerControl"/> interface.</param>
        /// <param name="apt">An <see cref="T:DevExpress.XtraScheduler.Appointment"/> object that is an object edited by this controller.</param>
        public FrmAppointmentDetailFormController(DevExpress.XtraScheduler.SchedulerControl control, Appointment apt) : base(control, apt)
        {
        }

        /// <summary>
        /// Gets or sets the value for custom field 'PACIENTEID'.
        /// </summary>
        public string CustomPacienteId
        {
            get
            {
                // DBNull reads as an empty string so callers never have to handle it.
                if (EditedAppointmentCopy.CustomFields["PACIENTEID"] == System.DBNull.Value)
                    return String.Empty;
                return Convert.ToString(EditedAppointmentCopy.CustomFields["PACIENTEID"]);
            }
            set
            {
                // Writes only the edited copy; the original changes only when custom fields are
                // applied.
                EditedAppointmentCopy.CustomFields["PACIENTEID"] = value;
            }
        }

        string SourceCustomPacienteId
        {
            get
            {
                if (SourceAppointment.CustomFields["PACIENTEID"] == System.DBNull.Value)
                    return String.Empty;
                return Convert.ToString(SourceAppointment.CustomFields["PACIENTEID"]);
            }
            set
            {
                SourceAppointment.CustomFields["PACIENTEID"] = value;
            }
        }

        /// <summary>
        /// Determines whether the edited appointment copy has any changes in comparison with the original appointment.
        /// </summary>
        /// <returns>true if some changes have been made; otherwise, false.</returns>
        public override bool IsAppointmentChanged()
        {
            if (base.IsAppointmentChanged()) return true;
            // A patient change alone counts as a change; DBNull and empty both read as an empty
            // string, so they compare equal here.
            return (SourceCustomPacienteId != CustomPacienteId);
        }

        /// <summary>
        /// Assigns the custom appointment copy's custom field values to the original appointment's custom fields.
        /// </summary>
        protected override void ApplyCustomFieldsValues()
        {
            // The source field is cleared before any check, so an empty or zero patient always
            // leaves the original appointment with no patient rather than keeping the old one.
            SourceCustomPacienteId = null;
            if (string.IsNullOrEmpty(CustomPacienteId))
                return;
            // Throws if the text is not a whole number within the Int32 range; "0" is treated as
            // no patient chosen.
            if (Convert.ToInt32(CustomPacienteId) == 0)
                return;
            SourceCustomPacienteId = CustomPacienteId;
        }
    }
}
