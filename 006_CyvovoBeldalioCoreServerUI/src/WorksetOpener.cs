using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using QuadriBIMClientAPI.Model;
using System.Device.Location;

using Cyvovo.Core;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Collections;
using Cyvovo.Core.Application;

using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.UI.Utils;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.QuadriDCM;
using Cyvovo.Beldalio.Core.QuadriDCM;
using Cyvovo.Beldalio.Core.Toolkits;

using Cyvovo.Beldalio.Forms;
using Cyvovo.Beldalio.Tools.UI;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.AccessManagement;
using QuadriBIMClientAPI.Utils;
using Polygon2D = Cyvovo.Core.Math.Polygon2D;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Opens a downloaded workset the way ServerUI.OpenServerWorkset does once the user has chosen
    /// it: into the current binder (a default binder is made when there is none), as the active
    /// model.
    /// </summary>
    internal static class WorksetOpener
    {
        /// <summary>
        /// Null when there is no binder and none could be made, or the file did not open.
        /// </summary>
        internal static QuadriModel Open(string fileName)
        {
            var fileHandling = new FileHandlingPolicies(ServiceManager.Instance);
            if (!BinderActions.HasCurrentBinder && !BinderActions.NewDefaultBinder())
            {
                return null;
            }

            QuadriModel model;
            using (new WaitCursor())
            {
                model = fileHandling.OpenQuadriModelFileAndAddToBinder(fileName);
                if (model != null)
                {
                    Beldalio.CurrentBinder.ActiveModel = model;
                }
            }
            return model;
        }
    }
}
