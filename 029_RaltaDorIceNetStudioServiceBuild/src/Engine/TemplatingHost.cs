/*
 * Implements the text-templating engine host. It resolves the template path, supplies default
 * assembly references and namespace imports, and resolves include files, assemblies and paths
 * against the template's folder and the executing assembly's folder. It records the errors,
 * extension and encoding that the engine reports back. Before a template runs, it publishes the
 * analysis and context properties into the static Context. That happens either in the current
 * domain, when the engine is Mono.TextTemplating, or in a new AppDomain through a Transfer proxy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.TextTemplating;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

/// <summary>
/// Deriving from MarshalByRefObject makes calls from another AppDomain reach this instance through
/// a proxy rather than a serialized copy.
/// </summary>
public class TemplatingHost : MarshalByRefObject,
    ITextTemplatingEngineHost
{
    #region Private variables
    private BoAnalysisResult m_pAnalysis;
    private ContextProperties m_pContextProperties;

    /// <summary>
    /// Starts as the constructor argument; the constructor may replace it with a registered
    /// physical path and then makes it absolute.
    /// </summary>
    internal string m_templateFile;
    private string m_fileExtension = ".txt";
    private Encoding m_fileEncoding = Encoding.UTF8;
    /// <summary>
    /// Stays null until the engine calls LogErrors, and Errors returns null until then.
    /// </summary>
    private CompilerErrorCollection m_cnErrors;
    #endregion

    #region Construction & Finalization
    /// <summary>
    /// The first TemplateInfo entry whose resourcePath equals templateFile supplies its
    /// physicalFilePath. A relative result is then anchored to the executing assembly's folder, so
    /// "Svc.tt" becomes that folder joined with "Svc.tt".
    /// </summary>
    public TemplatingHost(BoAnalysisResult pAnalysis, ContextProperties contextProperties, string templateFile)
    {
        this.m_pAnalysis = pAnalysis;
        this.m_templateFile = templateFile;
        m_pContextProperties = contextProperties;

        foreach (var ti in TemplateInfo.Templates)
        {
            if (ti.resourcePath.Equals(templateFile))
            {
                this.m_templateFile = ti.physicalFilePath;
                break;
            }
        }

        if (!Path.IsPathRooted(this.m_templateFile))
        {
            this.m_templateFile =
                Path.GetFullPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" +
                                 this.m_templateFile);
        }
    }
    #endregion

    #region ITextTemplatingEngineHost interface implementation
    public string TemplateFile
    {
        get { return this.m_templateFile; }
    }

    public string FileExtension
    {
        get { return m_fileExtension; }
    }

    public Encoding FileEncoding
    {
        get { return m_fileEncoding; }
    }

    public CompilerErrorCollection Errors
    {
        get { return m_cnErrors; }
    }

    public IList<string> StandardAssemblyReferences
    {
        // Builds a new array on each read; the locations cover netstandard, the assemblies of Uri
        // and HashSet, the SDK utilities, this engine assembly with Context, and the templating
        // runtime, so templates can use those types.
        get
        {
            return new string[]
            {
                Assembly.Load("netstandard, Version=2.0.0.0, Culture=neutral, PublicKeyToken=cc7b13ffcd2ddd51").Location,
                typeof(System.Uri).Assembly.Location,
                typeof(System.Collections.Generic.HashSet<int>).Assembly.Location,
                typeof(RaltaDor.IceNet.Sdk.Utils.TextUtils).Assembly.Location,
                typeof(Context).Assembly.Location,
                typeof(Microsoft.VisualStudio.TextTemplating.TextTransformation).Assembly.Location
            };
        }
    }

    public System.Collections.Generic.IList<string> StandardImports
    {
        // Templates get these namespaces without import directives, including Context and the Bo
        // model types.
        get { return new string[] { "System", "RaltaDor.IceNet.Studio.ServiceBuilder.Engine" }; }
    }

    /// <summary>
    /// Tries only the name as given, relative to the current directory when not rooted; location
    /// stays empty, and content stays empty on a false return.
    /// </summary>
    public bool LoadIncludeText(string requestFileName, out string content, out string location)
    {
        content = System.String.Empty;
        location = System.String.Empty;

        if (File.Exists(requestFileName))
        {
            content = File.ReadAllText(requestFileName);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only "CacheAssemblies" is answered, with true; every other option name returns null.
    /// </summary>
    public object GetHostOption(string optionName)
    {
        object returnObject;
        switch (optionName)
        {
            case "CacheAssemblies":
                returnObject = true;
                break;
            default:
                returnObject = null;
                break;
        }

        return returnObject;
    }

    /// <summary>
    /// Search order: the reference as given, then the template's folder, then the executing
    /// assembly's folder; an empty string means none was found.
    /// </summary>
    public string ResolveAssemblyReference(string assemblyReference)
    {
        if (File.Exists(assemblyReference))
        {
            return assemblyReference;
        }

        string attempt = Path.Combine(Path.GetDirectoryName(TemplateFile), assemblyReference);
        if (File.Exists(attempt))
        {
            return attempt;
        }

        attempt = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + assemblyReference;
        if (File.Exists(attempt))
        {
            return attempt;
        }

        return "";
    }

    /// <summary>
    /// Always throws, so any template directive that needs a custom processor fails.
    /// </summary>
    public Type ResolveDirectiveProcessor(string processorName)
    {
        throw new Exception("Directive Processor not found");
    }

    /// <summary>
    /// Tries the name as given, then the template's folder; unlike ResolveAssemblyReference, it
    /// returns the name unchanged instead of an empty string when nothing exists.
    /// </summary>
    public string ResolvePath(string fileName)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException("the file name cannot be null");
        }
        if (File.Exists(fileName))
        {
            return fileName;
        }

        string attempt = Path.Combine(Path.GetDirectoryName(TemplateFile), fileName);
        if (File.Exists(attempt))
        {
            return attempt;
        }

        return fileName;
    }

    /// <summary>
    /// After the null checks, the result is always an empty string; no directive parameter values
    /// are supplied.
    /// </summary>
    public string ResolveParameterValue(string directiveId,
        string processorName, string parameterName)
    {
        if (directiveId == null)
        {
            throw new ArgumentNullException("the directiveId cannot be null");
        }
        if (processorName == null)
        {
            throw new ArgumentNullException("the processorName cannot be null");
        }
        if (parameterName == null)
        {
            throw new ArgumentNullException("the parameterName cannot be null");
        }

        return string.Empty;
    }

    /// <summary>
    /// Set by the engine, for example from an output directive; FileExtension reports the latest
    /// value.
    /// </summary>
    public void SetFileExtension(string extension)
    {
        this.m_fileExtension = extension;
    }

    public void SetOutputEncoding(Encoding encoding, bool fromOutputDirective)
    {
        this.m_fileEncoding = encoding;
    }

    /// <summary>
    /// Replaces the previous collection rather than appending to it, so only the latest call's
    /// errors are kept.
    /// </summary>
    public void LogErrors(CompilerErrorCollection errors)
    {
        this.m_cnErrors = errors;
    }

    /// <summary>
    /// Context is static and per AppDomain, so the model must be written in whichever domain will
    /// run the template, and before the engine runs it.
    /// </summary>
    public AppDomain ProvideTemplatingAppDomain(string content)
    {
        // Mono.TextTemplating, which stands in for the Visual Studio engine, cannot start a compiled
        // template in another domain (it hands the template's constructor values over as activation
        // attributes, which the runtime refuses): with it the template runs in this domain, where the
        // model is published too.
        if (typeof(Microsoft.VisualStudio.TextTemplating.Engine).Assembly.GetName().Name == "Mono.TextTemplating")
        {
            Context.Analysis = m_pAnalysis;
            Context.ContextProperties = m_pContextProperties;
            return null;
        }
        // Transfer is a MarshalByRefObject, so CreateInstanceAndUnwrap returns a proxy. Its
        // setters run inside the new domain and write that domain's Context, while the analysis
        // and properties are marshaled there by value.
        AppDomain appDomain = AppDomain.CreateDomain("Generation App Domain");
        appDomain.Load(typeof(Transfer).Assembly.FullName);
        Transfer transfer =
            (Transfer)appDomain.
                CreateInstanceAndUnwrap(typeof(Transfer).Assembly.FullName,
                    typeof(Transfer).FullName);
        transfer.SetAnalysisResult(m_pAnalysis);
        transfer.SetContextProperties(m_pContextProperties);

        appDomain.
            DoCallBack(delegate
            {
            });
        return appDomain;
    }

    #endregion
}
