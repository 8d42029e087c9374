namespace Components.Prinoria.Tests;

public class StubServerTests : IClassFixture<StubServerFixture>
{
    private readonly StubServerFixture _stub;
    public StubServerTests(StubServerFixture stub) => _stub = stub;

    [Fact]
    public async Task Answers_its_health_route()
    {
        using var http = new HttpClient();
        Assert.Equal("ok", await http.GetStringAsync(_stub.BaseUrl + "/health"));
    }
}
