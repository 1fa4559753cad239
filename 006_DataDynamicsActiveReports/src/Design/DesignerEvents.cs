/*
 * Two event-argument types, each wrapping one object (a report control or a section) that is set
 * in the constructor and read back through a get-only property.
 */
namespace DataDynamics.ActiveReports.Design
{
	using System;
	using DataDynamics.ActiveReports;

	internal class ControlEventArgs : EventArgs
	{
		private ARControl m_control;

        public ControlEventArgs(ARControl control)
		{
			m_control = control;
		}

        public ARControl Control
		{
			get { return m_control; }
		}
	}

    internal class SectionEventArgs : EventArgs
    {
	    private Section m_section;

        public SectionEventArgs(Section section)
	    {
		    m_section = section;
	    }

        public Section Section
	    {
		    get { return m_section; }
	    }
    }
}
