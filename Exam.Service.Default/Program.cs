/*
 * Hosts IExamService as a SOAP endpoint at /ExamService.svc with the data contract serializer, and
 * one ExamService instance serves every request.
 */
using Exam.Service.Default.Services;
using Exam.Service.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSoapCore();
builder.Services.AddSingleton<IExamService, ExamService>();

var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<IExamService>("/ExamService.svc", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer);
app.Run();
