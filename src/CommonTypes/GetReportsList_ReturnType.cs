/*
 * Serializable report list result; reports starts null and readFilter starts at 0.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetReportsList_ReturnType : Common_ReturnData {

		public List<ReportListItem> reports;
		public int readFilter;

    
		public GetReportsList_ReturnType() {
			reports = null;
			readFilter = 0;
		}
	}
}
