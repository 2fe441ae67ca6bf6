/*
 * Severity levels for validation rules, from Information at zero up to Fatal at three.
 */
using System.ComponentModel.DataAnnotations;

namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPValidationRuleLevel
    {
        /// <summary>
        /// Each Display name is a key into Properties.Resources, and Order runs one above the enum
        /// value.
        /// </summary>
        [Display(Name = "Information", ResourceType = typeof(Properties.Resources), Order = 1)]
        Information = 0,
        [Display(Name = "Warning", ResourceType = typeof(Properties.Resources), Order = 2)]
        Warning = 1,
        [Display(Name = "Error", ResourceType = typeof(Properties.Resources), Order = 3)]
        Error = 2,
        [Display(Name = "Fatal", ResourceType = typeof(Properties.Resources), Order = 4)]
        Fatal = 3
    }
}
