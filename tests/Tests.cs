/*
 * Checks AME_Function's pipe-separated Key=Value protocol through Call: DoubleInput doubles Input,
 * spaces around separators are ignored, Test returns a fixed list, and other functions echo the
 * request. Also checks ReadString against Config.ini and Uart_Execute's PASS/FAIL result.
 */
using Xunit;

public class Tests
{
    /// <summary>
    /// A fresh instance per call keeps cases from sharing state.
    /// </summary>
    static string Call(string sIn) => new CommonCsharpInterface.CommonCsharpInterface().AME_Function(sIn);

    [Theory]
    [InlineData("Function=DoubleInput|Input=21", "Result=42")]
    [InlineData("Function = DoubleInput | Input = 4", "Result=8")]
    [InlineData("Function=GetIn|X=1", "Function=GetIn|X=1")]
    [InlineData("Function=Test", "A=1|B=2|C=3|D=4")]
    [InlineData("Function=Other|X=1", "Function=Other|X=1")]
    public void Functions(string sIn, string sOut) => Assert.Equal(sOut, Call(sIn));

    [Fact]
    public void ReadString()
    {
        Assert.Equal("921600", CommonCsharpInterface.CommonCsharpInterface.ReadString("Config.ini", "UART", "BaudRate", "0"));
        Assert.Equal("none", CommonCsharpInterface.CommonCsharpInterface.ReadString("Config.ini", "UART", "Parity", "none"));
    }

    /// <summary>
    /// Every case runs "echo hello" with TimeOut=300, and only Key and Include change.
    /// </summary>
    [Theory]
    [InlineData("Key=hello|Include=ell", "Result=PASS")]
    [InlineData("Key=hello|Include=xyz", "Result=FAIL")]
    [InlineData("Key=nothing|Include=ell", "Result=FAIL")]
    public void Uart_Execute(string sKeys, string sOut) =>
        Assert.Equal(sOut, Call("Function=Uart_Execute|CMD=echo hello|TimeOut=300|" + sKeys));
}
