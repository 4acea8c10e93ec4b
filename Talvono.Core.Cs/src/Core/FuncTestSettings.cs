/*
 * Settings of a functional test; only the environment name.
 */
namespace Talvono.Core;

public record FuncTestSettings(string Environment);
