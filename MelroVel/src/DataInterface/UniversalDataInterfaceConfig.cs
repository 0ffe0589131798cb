/*
 * Abstract base for interface configurations that adds connection-recovery settings: how often the
 * interface status is checked, and retry counts and delays for the first connect and for recovery
 * after a lost connection. Each property's initializer matches its DefaultValue attribute, so a
 * new object reads as unchanged in a property grid.
 */
using System.ComponentModel;
using MelroVel.Interface;

namespace MelroVel.DataInterface
{
    /* Universal SelraVo data interface configuration base class */
    abstract public class UniversalDataInterfaceConfig : IDataInterfaceConfig
    {

        /* Public properties */
        [Category("Connection Recovery")]
        [Description("Interval to check interface status (milliseconds)(disable = 0)")]
        [DefaultValue(5000)]
        public uint StatusCheckInterval { get; set; } = 5000;

        /// <summary>
        /// Signed, unlike the delay fields, so that -1 can stand for retrying without limit, while
        /// 0 turns connect retries off.
        /// </summary>
        [Category("Connection Recovery")]
        [Description("Number of retries for connecting, 0 = disable, -1 = indefinite (until user cancels)")]
        [DefaultValue(0)]
        public int ConnectRetries { get; set; } = 0;

        [Category("Connection Recovery")]
        [Description("Delay between connect try (milliseconds)")]
        [DefaultValue(3000)]
        public uint ConnectRetryDelay { get; set; } = 3000;

        [Category("Connection Recovery")]
        [Description("Number of retries after connection fails, 0 = disable, -1 = indefinite (until user cancels)")]
        [DefaultValue(0)]
        public int ConnectionRecoveryRetries { get; set; } = 0;
        
        [Category("Connection Recovery")]
        [Description("Delay between connection recovery try (milliseconds)")]
        [DefaultValue(3000)]
        public uint ConnectionRecoveryRetryDelay { get; set; } = 3000;
    }
}
