// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// Stimulsoft.Report.Design: the designer's static settings and SavingReport event, the object sent with that
// event (StiDesignerControl: the report being designed and its file name), and the main-menu switches.

using System;
using Stimulsoft.Report;

namespace Stimulsoft.Report.Design
{
    public delegate void StiSavingObjectEventHandler(object sender, StiSavingObjectEventArgs e);

    /// <summary>Sent with <see cref="StiDesigner.SavingReport"/>. A handler that stores the report itself sets <see cref="Processed"/>.</summary>
    public class StiSavingObjectEventArgs : EventArgs
    {
        public StiSavingObjectEventArgs(bool saveAs)
        {
            SaveAs = saveAs;
        }

        /// <summary>True when the user chose "Farklı Kaydet" (save as), false for "Kaydet".</summary>
        public bool SaveAs { get; }

        /// <summary>Set by a handler that has saved the report.</summary>
        public bool Processed { get; set; }
    }

    /// <summary>The designer a save comes from (the sender of SavingReport): the report being designed and its file.</summary>
    public class StiDesignerControl
    {
        public StiDesignerControl(StiReport report)
        {
            Report = report;
        }

        public StiReport Report { get; }

        /// <summary>The file the report was last opened from or saved to (null before that).</summary>
        public string ReportFileName { get; set; }
    }

    public static class StiDesigner
    {
        /// <summary>Raised when the user saves in the designer; sender is the <see cref="StiDesignerControl"/>.</summary>
        public static event StiSavingObjectEventHandler SavingReport;

        /// <summary>Stored only: the stand-in designer does not ask whether to save.</summary>
        public static bool DontAskSaveReport { get; set; }

        internal static void RaiseSavingReport(StiDesignerControl sender, StiSavingObjectEventArgs e)
        {
            SavingReport?.Invoke(sender, e);
        }
    }

    /// <summary>The designer's main-menu switches for "Yeni" (new report) and "Aç" (open); stored only: the stand-in offers neither.</summary>
    public class StiMainMenuService
    {
        private static readonly StiMainMenuService service = new StiMainMenuService();

        private StiMainMenuService()
        {
        }

        public static StiMainMenuService GetService() => service;

        public bool ShowFileReportNew { get; set; } = true;
        public bool ShowFileReportOpen { get; set; } = true;
    }
}
