namespace DataDynamics.ActiveReports.Design.InternalC {}
