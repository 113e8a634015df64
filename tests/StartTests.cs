/*
 * Starts the built Exam.Service.Default as a separate dotnet process on a free loopback port and
 * waits until it serves its WSDL. It then calls the service through a WCF ChannelFactory over
 * BasicHttpBinding. It saves a test, lists it back with its passkey, and checks that an unknown
 * test key comes back as a SOAP fault carrying the service's message. Being in the Exam.db
 * collection keeps it from running alongside ExamServiceTests.
 */
using Exam.Service.DataEntities;
using Exam.Service.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace Exam.Tests
{
    [Collection("Exam.db")]
    public class StartTests
    {
        [Fact]
        public void TheStartedServiceAnswersAWcfClient()
        {
            // Port 0 lets the OS choose a free port. The listener stops right away so the service
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();

            using var host = Process.Start(new ProcessStartInfo("dotnet",
                $"\"{Path.Combine(AppContext.BaseDirectory, "Exam.Service.Default.dll")}\" --urls {address}")
            { RedirectStandardOutput = true });
            try
            {
                using var http = new HttpClient();
                // .Result wraps request failures in AggregateException, which is caught while
                // tries is below 60. That allows about 30 seconds of startup at 500 ms per try;
                // after that, the exception fails the test.
                for (var tries = 0; ; tries++)
                {
                    try
                    {
                        Assert.Contains("IExamService", http.GetStringAsync(address + "/ExamService.svc?wsdl").Result);
                        break;
                    }
                    catch (AggregateException) when (tries < 60)
                    {
                        Thread.Sleep(500);
                    }
                }

                var factory = new ChannelFactory<IExamService>(new BasicHttpBinding(), new EndpointAddress(address + "/ExamService.svc"));
                var client = factory.CreateChannel();
                var name = "Test " + Guid.NewGuid();
                Assert.True(client.SaveTest(new Test { Name = name, Passkey = "pk" }, ExamServiceTests.SampleQuestions()));
                Assert.Contains(client.GetAllTests(), t => t.Name == name && t.Passkey == "pk");

                var fault = Assert.Throws<FaultException>(() => client.CalculateTestResult(Guid.NewGuid(), "1", new List<QuestionAnswer>()));
                Assert.Equal("Несъществуващ Тест", fault.Message);
            }
            finally
            {
                // Kill(true) ends the host and its child processes even when an assertion above
                // has failed.
                host.Kill(true);
            }
        }
    }
}
