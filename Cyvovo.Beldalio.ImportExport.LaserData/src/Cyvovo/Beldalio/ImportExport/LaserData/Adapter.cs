/*
 * Describes the "Laser Data" import format, with extensions las, laz, txt and xyz, which permits
 * switching X and Y and has a reader dialog. CreateReaderOptions builds ReadOptions from a
 * serialized string, or from the settings last stored under the format name when the string is
 * null or empty. ShowReaderUserInterface marks LAS/LAZ input and opens LaserReaderSettingsEditor
 * on those options. On OK it stores the settings and writes their serialized form back, which
 * CreateReaderOptions can read later.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Core.IO;
using Cyvovo.Beldalio.ImExBeldalio;
using Cyvovo.Beldalio.Tools;

namespace Cyvovo.Beldalio.ImportExport.LaserData;

public class Adapter : ImExBeldalioFormatAdapterBase
{
    public override string SupportedFormatName
    {
        get
        {
            return "Laser Data";
        }
    }

    public override List<string> SupportedExtensions
    {
        get
        {
            return FormatExtensionsString("las;laz;txt;xyz");
        }
    }

    public override bool AllowSwitchXY()
    {
        return true;
    }

    public override bool HasReaderUserInterface()
    {
        return true;
    }

    public override ImExFormatAdapterOptionsBase CreateReaderOptions(string serializedAdapterOptions)
    {
        ReadOptions result = new ReadOptions();
        if (serializedAdapterOptions != null && serializedAdapterOptions != "")
        {
            result.SerializedAdapterSpecificOptions = serializedAdapterOptions;
            result.Deserialize(serializedAdapterOptions);
            // Set after Deserialize, so Delimited replaces whatever origin the string carried.
            result.AttributeOrign = ReadOptionsBase.AttributeOrigns.Delimited;
        }
        else
        {
            result.GetLastReaderSettings(SupportedFormatName);
        }
        return result;
    }

    public override bool ShowReaderUserInterface(ImExFormatAdapterOptionsBase options)
    {
        ReadOptions readOptions = options as ReadOptions;
        readOptions.AttributeOrign = ReadOptionsBase.AttributeOrigns.Delimited;
        ShapeAttributeValueLists valueLists = readValueLists();
        bool isLas = false;
        // Case-insensitive substring test on the file name, so it also matches ".las"
        // anywhere in the name.
        if (options.FileInfo.Name.ToLowerInvariant().Contains(".las") || options.FileInfo.Name.ToLowerInvariant().Contains(".laz"))
        {
            isLas = true;
        }
        // Recomputed each time the dialog opens: "Scan.LAZ" gives true and "scan.xyz" gives false.
        readOptions.BasicOption.IsLas = isLas;
        LaserReaderSettingsEditor laserReaderSettingsEditor = new LaserReaderSettingsEditor(readOptions, valueLists);
        if (laserReaderSettingsEditor != null && laserReaderSettingsEditor.ShowDialog() == DialogResult.OK)
        {
            readOptions.StoreReaderSettings(SupportedFormatName);
            readOptions.SerializedAdapterSpecificOptions = readOptions.Serialize();
            return true;
        }
        // On cancel nothing is stored, but the AttributeOrign and IsLas values set above stay on
        // the options.
        return false;
    }
}
