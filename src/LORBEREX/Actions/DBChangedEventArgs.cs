/*
 * Carries a database index and its data-source string to event handlers; both are set by the
 * constructor and are read-only.
 */
using System;

namespace LORBEREX.Actions {
    public class DBChangedEventArgs : EventArgs {
        private int dbIndex;
        private string dataSource;

        public int DBIndex {
            get { return this.dbIndex; }
        }

        public string DataSource {
            get { return this.dataSource; }
        }

        public DBChangedEventArgs(int dbid, string dbsource) {
            this.dbIndex = dbid;
            this.dataSource = dbsource;
        }
    }
}
