/*
 * Tests ParameterNode values on their own: saving and loading a parameter file with
 * ObjectXMLSerializer, and scaling real values into the stored integer for the serial protocol and
 * into Modbus registers per ModbusType. It also covers filtering hidden parameters out of a group
 * and the Error flag. Each parameter is hung into a TORLERIOSinus through Add before use.
 */
using System.IO;
using DorteVik;
using ZalroRio;
using ZenvoRia;
using Xunit;

public class ParameterTests
{
    /// <summary>
    /// Wires a one-parameter group into the inverter, setting Parent and the child lists in both
    /// directions, and returns the parameter.
    /// </summary>
    static ParameterNode Add(TORLERIOSinus inverter, ParameterNode p)
    {
        var group = new ParameterGroup { Name = "G" };
        group.Parent = inverter;
        p.Parent = group;
        group.Childs.Add(p);
        inverter.Groups.Add(group);
        return p;
    }

    [Fact]
    public void ParameterFileRoundTripsThroughObjectXmlSerializer()
    {
        var inverter = new TORLERIOSinus { Name = "Drive", Fw = 430 };
        inverter.SelectableVersion.Add(new Version { Fw = 430, Protocols = Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU });
        var p = Add(inverter, new ParameterNode("E0100", "Speed", "desc", "", 1, "Hz", false) { ModbusID = 512, ModbusType = ModbusType.SINT32 });
        p.Value = 1234;
        // GetTempFileName creates the file empty; Save then writes the inverter into it.
        string path = Path.GetTempFileName();

        ObjectXMLSerializer<TORLERIOSinus>.Save(inverter, path);
        var back = ObjectXMLSerializer<TORLERIOSinus>.Load(path);

        Assert.Equal(430, back.Fw);
        Assert.Equal(Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU, back.SelectableVersion[0].Protocols);
        ParameterNode q = back.Groups[0].Childs[0];
        Assert.Equal("E0100", q.ID);
        Assert.Equal(1234, q.Value);
        Assert.Equal(512, q.ModbusID);
        Assert.Equal(ModbusType.SINT32, q.ModbusType);
    }

    [Fact]
    public void SerialValuesAreScaledByDigits()
    {
        var p = Add(new TORLERIOSinus(), new ParameterNode("E0100", "Speed", "", "", 2, "Hz", false));
        // With 2 digits, 12.34 is stored as 12.34 × 100 = 1234, and -250 reads back as -2.5.
        p.SetRealValue(Protocol.TORLERIO_SERIAL, 12.34);
        Assert.Equal(1234, p.Value);
        Assert.Equal(12.34, p.GetRealValue(Protocol.TORLERIO_SERIAL), 6);
        p.Value = -250;
        Assert.Equal(-2.5, p.GetRealValue(Protocol.TORLERIO_SERIAL), 6);
    }

    /// <summary>
    /// Each row gives the two registers ModbusData holds, low word first. For example, 700000.5 at
    /// 2 decimals is 70000050 = 0x042C1DB2, so 0x1DB2 comes first and then 0x042C. Likewise -3.2 at
    /// 1 decimal is -32, which is 0xFFE0 in 16-bit two's complement, and one-register types leave
    /// the second word 0.
    /// </summary>
    [Theory]
    [InlineData(ModbusType.UINT16, 0, 65535.0, new ushort[] { 0xFFFF, 0 })]
    [InlineData(ModbusType.UINT16, 2, 0.57, new ushort[] { 57, 0 })]
    [InlineData(ModbusType.SINT16, 1, -3.2, new ushort[] { 0xFFE0, 0 })]
    [InlineData(ModbusType.UINT8, 0, 200.0, new ushort[] { 200, 0 })]
    [InlineData(ModbusType.UINT24, 0, 0x123456, new ushort[] { 0x3456, 0x12 })]
    [InlineData(ModbusType.UINT32, 2, 700000.5, new ushort[] { 0x1DB2, 0x042C })]
    [InlineData(ModbusType.SINT32, 0, -5.0, new ushort[] { 0xFFFB, 0xFFFF })]
    public void ModbusValuesAreEncodedPerTypeLowWordFirst(ModbusType type, int decimals, double value, ushort[] words)
    {
        var p = Add(new TORLERIOSinus(), new ParameterNode("E0100", "X") { ModbusID = 10, ModbusType = type, ModbusDecimals = decimals });
        p.SetRealValue(Protocol.MODBUS_RTU, value);
        Assert.Equal(words, new[] { p.ModbusData[0], p.ModbusData[1] });
        Assert.Equal(value, p.GetRealValue(Protocol.MODBUS_RTU), 6);
        // Types wider than 16 bits (UINT24, UINT32, SINT32) take two registers; the rest take one.
        Assert.Equal(type == ModbusType.UINT32 || type == ModbusType.SINT32 || type == ModbusType.UINT24 ? 2 : 1, TORLERIOModBus.NumOfRegister(p));
    }

    [Fact]
    public void HiddenParametersOfAVisibleSubgroupAreLeftOutWhenHiddenOnesAreExcluded()
    {
        var inverter = new TORLERIOSinus();
        ParameterGroup group = Add(inverter, new ParameterNode("E0100", "Shown")).Parent as ParameterGroup;
        var sub = new ParameterGroup { Name = "Sub", Parent = group };
        group.Groups.Add(sub);
        var hidden = new ParameterNode("E0101", "Hidden") { Hidden = true, Parent = sub };
        sub.Childs.Add(hidden);

        // Passing true leaves the hidden parameter of the subgroup out, and false includes it.
        Assert.DoesNotContain(hidden, group.GetParameters<ParameterNode>(true));
        Assert.Contains(hidden, group.GetParameters<ParameterNode>(false));
    }

    [Fact]
    public void AnErrorSetOnAParameterStaysUntilItIsCleared()
    {
        var p = Add(new TORLERIOSinus(), new ParameterNode("E0100", "X") { Min = 0, Max = 100 });
        p.Value = 10;
        p.Error = true;
        Assert.True(p.Error);
        p.Error = false;
        Assert.False(p.Error);
        // Setting Value to 101, above Max 100, raises Error again without it being set by hand.
        p.Value = 101;
        Assert.True(p.Error);
    }
}
