/*
 * Gathers static factory methods that build ABP framework exceptions, with one overload group per
 * exception type, each forwarding its arguments unchanged to the matching constructor. Every
 * method only creates and returns the instance without throwing it, so callers write throw
 * ExceptionHelper.BusinessException(...) themselves. The methods share no state and can be called
 * in any order. Types outside the imported Volo.Abp namespace are written fully qualified.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp;

namespace Dalrafen.Abp;

/// <summary>
/// 异常帮助
/// </summary>
public static class ExceptionHelper
{
    #region AbpException

    /// <summary>
    /// Creates an AbpException with no message or inner exception; the caller still has to throw
    /// the returned instance.
    /// </summary>
    public static AbpException AbpException()
    {
        return new AbpException();
    }

    public static AbpException AbpException(string message)
    {
        return new AbpException(message);
    }

    /// <summary>
    /// Pass the caught exception as innerException to keep its stack trace reachable through
    /// InnerException when wrapping a lower-level failure.
    /// </summary>
    public static AbpException AbpException(
        string message,
        Exception innerException)
    {
        return new AbpException(message, innerException);
    }

    #endregion

    #region AbpInitializationException

    public static AbpInitializationException AbpInitializationException()
    {
        return new AbpInitializationException();
    }

    public static AbpInitializationException AbpInitializationException(string message)
    {
        return new AbpInitializationException(message);
    }

    public static AbpInitializationException AbpInitializationException(
        string message,
        Exception innerException)
    {
        return new AbpInitializationException(message, innerException);
    }

    #endregion

    #region AbpShutdownException

    public static AbpShutdownException AbpShutdownException()
    {
        return new AbpShutdownException();
    }

    public static AbpShutdownException AbpShutdownException(string message)
    {
        return new AbpShutdownException(message);
    }

    public static AbpShutdownException AbpShutdownException(
        string message,
        Exception innerException)
    {
        return new AbpShutdownException(message, innerException);
    }

    #endregion

    #region BusinessException

    /// <summary>
    /// All arguments are optional and code comes first, unlike UserFriendlyException where message
    /// comes first, so BusinessException("App:01") sets the code, not the message; logLevel
    /// defaults to Warning and is passed through unchanged.
    /// </summary>
    public static BusinessException BusinessException(
        string code = null,
        string message = null,
        string details = null,
        Exception innerException = null,
        LogLevel logLevel = LogLevel.Warning)
    {
        return new BusinessException(
            code,
            message,
            details,
            innerException,
            logLevel);
    }

    #endregion

    #region UserFriendlyException

    /// <summary>
    /// Here message is the first parameter, so UserFriendlyException("Name is required") sets the
    /// message and passes null for code, details and innerException, with Warning as the log level.
    /// </summary>
    public static UserFriendlyException UserFriendlyException(
        string message = null,
        string code = null,
        string details = null,
        Exception innerException = null,
        LogLevel logLevel = LogLevel.Warning)
    {
        return new UserFriendlyException(
            message,
            code,
            details,
            innerException,
            logLevel);
    }

    #endregion

    #region AbpValidationException

    public static Volo.Abp.Validation.AbpValidationException AbpValidationException()
    {
        return new Volo.Abp.Validation.AbpValidationException();
    }

    public static Volo.Abp.Validation.AbpValidationException AbpValidationException(string message)
    {
        return new Volo.Abp.Validation.AbpValidationException(message);
    }

    /// <summary>
    /// Takes a list of ValidationResult entries, for example filled by Validator.TryValidateObject,
    /// so each member error travels with the exception instead of being folded into one message
    /// string.
    /// </summary>
    public static Volo.Abp.Validation.AbpValidationException AbpValidationException(IList<ValidationResult> validationErrors)
    {
        return new Volo.Abp.Validation.AbpValidationException(validationErrors);
    }

    public static Volo.Abp.Validation.AbpValidationException AbpValidationException(
        string message,
        IList<ValidationResult> validationErrors)
    {
        return new Volo.Abp.Validation.AbpValidationException(message, validationErrors);
    }

    /// <summary>
    /// A bare null second argument matches both this overload and the ValidationResult-list
    /// overload, so that argument must be typed, for example (Exception)null.
    /// </summary>
    public static Volo.Abp.Validation.AbpValidationException AbpValidationException(
        string message,
        Exception innerException)
    {
        return new Volo.Abp.Validation.AbpValidationException(message, innerException);
    }

    #endregion

    #region AbpDbConcurrencyException

    public static Volo.Abp.Data.AbpDbConcurrencyException AbpDbConcurrencyException()
    {
        return new Volo.Abp.Data.AbpDbConcurrencyException();
    }

    public static Volo.Abp.Data.AbpDbConcurrencyException AbpDbConcurrencyException(string message)
    {
        return new Volo.Abp.Data.AbpDbConcurrencyException(message);
    }

    /// <summary>
    /// Wrap the data provider's concurrency exception through innerException to keep its details
    /// alongside the message.
    /// </summary>
    public static Volo.Abp.Data.AbpDbConcurrencyException AbpDbConcurrencyException(
        string message,
        Exception innerException)
    {
        return new Volo.Abp.Data.AbpDbConcurrencyException(message, innerException);
    }

    #endregion

    #region AbpAuthorizationException

    public static Volo.Abp.Authorization.AbpAuthorizationException AbpAuthorizationException()
    {
        return new Volo.Abp.Authorization.AbpAuthorizationException();
    }

    /// <summary>
    /// A single string argument binds here rather than to the three-optional-parameter overload
    /// below, because C# prefers the candidate that needs no default values filled in; a call with
    /// no arguments likewise binds to the parameterless overload.
    /// </summary>
    public static Volo.Abp.Authorization.AbpAuthorizationException AbpAuthorizationException(string message)
    {
        return new Volo.Abp.Authorization.AbpAuthorizationException(message);
    }

    public static Volo.Abp.Authorization.AbpAuthorizationException AbpAuthorizationException(
        string message,
        Exception innerException)
    {
        return new Volo.Abp.Authorization.AbpAuthorizationException(message, innerException);
    }

    /// <summary>
    /// Chosen when a code is passed, e.g. AbpAuthorizationException("Denied", "Auth:01"); calls
    /// with no arguments, one string, or a string plus an Exception bind to the overloads above.
    /// </summary>
    public static Volo.Abp.Authorization.AbpAuthorizationException AbpAuthorizationException(
        string message = null,
        string code = null,
        Exception innerException = null)
    {
        return new Volo.Abp.Authorization.AbpAuthorizationException(message, code, innerException);
    }

    #endregion

    #region AbpGlobalFeatureNotEnabledException

    /// <summary>
    /// All three arguments are optional, so a call with no arguments is valid and passes null for
    /// message, code and innerException.
    /// </summary>
    public static Volo.Abp.GlobalFeatures.AbpGlobalFeatureNotEnabledException AbpGlobalFeatureNotEnabledException(
        string message = null,
        string code = null,
        Exception innerException = null)
    {
        return new Volo.Abp.GlobalFeatures.AbpGlobalFeatureNotEnabledException(message, code, innerException);
    }

    #endregion

    #region AbpRemoteCallException

    public static Volo.Abp.Http.Client.AbpRemoteCallException AbpRemoteCallException()
    {
        return new Volo.Abp.Http.Client.AbpRemoteCallException();
    }

    public static Volo.Abp.Http.Client.AbpRemoteCallException AbpRemoteCallException(
        string message,
        Exception innerException = null)
    {
        return new Volo.Abp.Http.Client.AbpRemoteCallException(message, innerException);
    }

    /// <summary>
    /// Forwards a structured RemoteServiceErrorInfo instead of a plain message; a bare null first
    /// argument also matches the string overload above and will not compile, so pass a typed value.
    /// </summary>
    public static Volo.Abp.Http.Client.AbpRemoteCallException AbpRemoteCallException(
        Volo.Abp.Http.RemoteServiceErrorInfo error,
        Exception innerException = null)
    {
        return new Volo.Abp.Http.Client.AbpRemoteCallException(error, innerException);
    }

    #endregion

    #region EntityNotFoundException

    public static Volo.Abp.Domain.Entities.EntityNotFoundException EntityNotFoundException()
    {
        return new Volo.Abp.Domain.Entities.EntityNotFoundException();
    }

    /// <summary>
    /// The id is typed object, so int, Guid or string keys all pass without conversion, together
    /// with the entity Type.
    /// </summary>
    public static Volo.Abp.Domain.Entities.EntityNotFoundException EntityNotFoundException(
        Type entityType,
        object id)
    {
        return new Volo.Abp.Domain.Entities.EntityNotFoundException(entityType, id);
    }

    public static Volo.Abp.Domain.Entities.EntityNotFoundException EntityNotFoundException(
        Type entityType,
        object id,
        Exception innerException)
    {
        return new Volo.Abp.Domain.Entities.EntityNotFoundException(entityType, id, innerException);
    }

    /// <summary>
    /// Use when no entity Type or id is at hand; a single string argument binds here, while the
    /// Type overloads need an id as well.
    /// </summary>
    public static Volo.Abp.Domain.Entities.EntityNotFoundException EntityNotFoundException(string message)
    {
        return new Volo.Abp.Domain.Entities.EntityNotFoundException(message);
    }

    public static Volo.Abp.Domain.Entities.EntityNotFoundException EntityNotFoundException(
        string message,
        Exception innerException)
    {
        return new Volo.Abp.Domain.Entities.EntityNotFoundException(message, innerException);
    }

    #endregion
}
