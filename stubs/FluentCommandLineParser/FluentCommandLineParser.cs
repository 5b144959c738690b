// Stand-in for FluentCommandLineParser 1.4.3 (namespace Fclp), which no registry here serves:
// only the members that JwtGenerator calls. Arguments are /name=value or /name:value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Fclp
{
    public interface ICommandLineParserResult
    {
        bool HelpCalled { get; }
        bool HasErrors { get; }
        string ErrorText { get; }
    }

    public class FluentCommandLineParser<T> where T : new()
    {
        private readonly List<CommandLineOption> options = new List<CommandLineOption>();
        private HelpOption help = new HelpOption();

        public T Object { get; } = new T();

        public CommandLineOption Setup<TProperty>(Expression<Func<T, TProperty>> property)
        {
            var option = new CommandLineOption((PropertyInfo)((MemberExpression)property.Body).Member);
            options.Add(option);
            return option;
        }

        public HelpOption SetupHelp(params string[] names)
        {
            help = new HelpOption { Names = names };
            return help;
        }

        public ICommandLineParserResult Parse(string[] args)
        {
            var values = new Dictionary<string, string>();
            // Only arguments that begin with / are read, and the rest are skipped without error. A
            // value must follow = or : in the same argument. FluentCommandLineParser also accepts
            // - and -- prefixes and a value given as the next argument.
            foreach (var arg in args.Where(a => a.StartsWith("/")))
            {
                int end = arg.IndexOfAny(new[] { '=', ':' });
                values[end < 0 ? arg.Substring(1) : arg.Substring(1, end - 1)] = end < 0 ? null : arg.Substring(end + 1);
            }

            var result = new ParserResult();
            if (help.Names.Any(values.ContainsKey))
            {
                help.Show?.Invoke(string.Join(Environment.NewLine,
                    options.Select(o => string.Format("\t/{0}\t\t{1}", o.Name, o.Description))));
                result.HelpCalled = true;
                return result;
            }

            foreach (var option in options)
            {
                if (values.TryGetValue(option.Name, out string value))
                {
                    try
                    {
                        option.Property.SetValue(Object, Convert.ChangeType(value, option.Property.PropertyType, CultureInfo.InvariantCulture));
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                    {
                        result.Errors.Add(string.Format("Option '{0}': '{1}' is not a valid {2}.", option.Name, value, option.Property.PropertyType.Name));
                    }
                }
                else if (option.IsRequired)
                    result.Errors.Add(string.Format("Option '{0}' is required.", option.Name));
                else if (option.HasDefault)
                    option.Property.SetValue(Object, option.Default);
            }
            return result;
        }
    }

    public class CommandLineOption
    {
        internal CommandLineOption(PropertyInfo property) { Property = property; Name = property.Name; }

        internal PropertyInfo Property { get; }
        internal string Name { get; private set; }
        internal string Description { get; private set; }
        internal bool IsRequired { get; private set; }
        internal bool HasDefault { get; private set; }
        internal object Default { get; private set; }

        public CommandLineOption As(string name) { Name = name; return this; }
        public CommandLineOption Required() { IsRequired = true; return this; }
        public CommandLineOption SetDefault(object value) { Default = value; HasDefault = true; return this; }
        public CommandLineOption WithDescription(string description) { Description = description; return this; }
    }

    public class HelpOption
    {
        internal string[] Names = new string[0];
        internal Action<string> Show;

        public void Callback(Action<string> callback) { Show = callback; }
    }

    internal class ParserResult : ICommandLineParserResult
    {
        internal readonly List<string> Errors = new List<string>();

        public bool HelpCalled { get; set; }
        public bool HasErrors => Errors.Count > 0;
        public string ErrorText => string.Join(Environment.NewLine, Errors);
    }
}
