using Torvonix.Foundation.BusinessObjects;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using System;

namespace TestScenarios.Integration
{
    /// <summary>
    /// IDoc Type Enumerator
    /// </summary>
    public enum IDocType
    {
        /// <summary>
        /// Warehouse Transfer Order IDoc
        /// </summary>
        WMTOID01,
        /// <summary>
        /// Processing order creation IDoc
        /// </summary>
        LOIPRO02,
        /// <summary>
        /// SAP Material IDoc
        /// </summary>
        MATMAS03,
        /// <summary>
        /// SAP Production Order IDoc
        /// </summary>
        ZPRODMAS,
        /// <summary>
        /// HR master data IDoc
        /// </summary>
        HRMD_A09,
        /// <summary>
        /// SAP Batch IDoc
        /// </summary>
        BATMAS03,
        /// <summary>
        /// Reports the provision of components
        /// </summary>
        LOIWCS03,
        /// <summary>
        /// SAP Material Confirmation IDoc
        /// </summary>
        ZPROD01
    }
}
