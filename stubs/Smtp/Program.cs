// Stands in for the mail server that CustomerOrderForm sends the order e-mail to: SMTP on 127.0.0.1 with STARTTLS
// and AUTH (any user name and password is taken), each message stored as a .eml file.
// Usage: Smtp <port> <mail-folder> <certificate-folder>. The certificate folder holds cert.pem and key.pem.
// Mono asks for TLS 1.0, so run it with OPENSSL_CONF=stubs/Smtp/openssl.cnf (start.sh does).
using System.Buffers;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;

int port = int.Parse(args[0]);
string mail = Directory.CreateDirectory(args[1]).FullName;
var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(args[2], "cert.pem"), Path.Combine(args[2], "key.pem"));

var options = new SmtpServerOptionsBuilder()
    .ServerName("localhost")
    .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(certificate).AuthenticationRequired()
        .SupportedSslProtocols(SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12))
    .Build();
var services = new ServiceProvider();
services.Add(new EmlStore(mail));
services.Add(new AnyUser());
await new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None);

/// <summary>Writes each message as it came, to a new .eml file in the mail folder.</summary>
class EmlStore(string folder) : MessageStore
{
    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
        ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        string name = Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMdd-HHmmss-fff}-{Guid.NewGuid():N}.eml");
        await File.WriteAllBytesAsync(name + ".part", buffer.ToArray(), cancellationToken);
        File.Move(name + ".part", name);
        Console.WriteLine("stored " + name);
        return SmtpResponse.Ok;
    }
}

/// <summary>Takes any user name and password, as the code sends them.</summary>
class AnyUser : UserAuthenticator
{
    public override Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken token) =>
        Task.FromResult(true);
}
