using System;


namespace MangoScriptLib {

    /// <summary>
    /// Event payload that pairs a trace message and its log type with the trace instance the
    /// handler finally receives.
    /// </summary>
    public class TraceEventArgs : EventArgs {

        /// <summary>
        /// trace의 logging type을 나타낸다.
        /// </summary>
        public TraceLogType TraceLogType { get; set; }

        /// <summary>
        /// trace가 남길 메세지.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 이벤트 핸들러를 통해 전달받는 최종 Trace 클래스 instance
        /// </summary>
        public TraceBase Trace { get; set; }
    }
}
