using System;
using System.Collections.Generic;
using System.Xml;

using RaltaDor.IceNet;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.FullText
{
    /// <summary>
    /// Класс расширения конфигурации IceNet (доп. разделы в web.config), описывающий настройки сервиса полнотекстового поиска
    /// </summary>
    [ConfigComponent( Section="fulltext.service", IsValidWithDefault=false )]
    public class FulltextServiceConfig : IceNetXmlConfig<FulltextServiceConfig>, IXmlConfigImpl
    {
        public FulltextConfig.IndexConfig Index { get; set; }

        /// <summary>
        /// Класс описывает параметры, необходимые для использования дополнительного фильтра
        /// </summary>
        public class AdditionalFilterConfiguration
        {
            /// <summary>
            /// Имя исполняемого файла программы, которая будет запускаться;
            /// </summary>
            public string Program { get; set; }

            /// <summary>
            /// Параметры, с которыми нужно запустить это приложение;
            /// Если программа требует передачи параметров для входного файла и выходного файла, то можно использовать под-
            /// ставляемые поля {0} и {1} соответственно.
            /// Например, "--f {0} --o {1}"
            /// </summary>
            public string ArgumentsPattern { get; set; }

            public AdditionalFilterConfiguration( string Program, string ArgumentsPattern )
            {
                this.Program = Program;
                this.ArgumentsPattern = ArgumentsPattern;
            }
        }

        /// <summary>
        /// Фильтры для извлечения RawText из файлов особых форматов, которые необходимо поднимать отдельно,
        /// Ключём является расширение файла с точкой, значениями являются экземпляры AdditionalFilterConfiguration
        /// </summary>
        public Dictionary<string, AdditionalFilterConfiguration> AdditionalFilters { get; set; }

        /// <summary>
        /// Класс описывает параметры, необходимые для использования фильтра стоп-слов при индексации полнотекстовых
        /// документов;
        /// </summary>
        public class StopWordsFilterConfiguration
        {
            public bool IsEnabled { get; set; }

            public String[] Words { get; set; }
        }

        public StopWordsFilterConfiguration StopWordsFilter { get; set; }

        /// <summary>
        /// Список известных расширений файлов, которые будут обрабатываться как чистый текст. Расширения должны
        /// содержать точку (".txt", например). Расширения не чувствительны к регистру.
        /// </summary>
        public List<String> RawTextFileExtensions { get; set; }

        /// <summary>
        /// Размер файла в байтах
        /// </summary>
        public long MaxFileSize
        { get; set; }

        public override void Load( System.Xml.XmlElement xeConfig )
        {
            // The index element is required, and Load throws when it is missing. No clientFactory
            // is read here, unlike FulltextConfig.
            XmlElement pIndexNode = XmlUtils.GetRequiredElement( xeConfig, "index" );

            Index = new FulltextConfig.IndexConfig();
            Index.ClientFactory = null;

            if( pIndexNode.HasAttribute( "basePath" ) )
            {
                Index.BasePath = XmlUtils.GetRequiredAttribute( pIndexNode, "basePath" );
                Index.Parameters[ "BasePath" ] = Index.BasePath;
            }

            // Теперь прочитаем все дополнительные параметры
            foreach( XmlElement pParameter in pIndexNode.SelectNodes( "parameter" ) )
            {
                String parameterName = XmlUtils.GetRequiredAttribute( pParameter, "name" );
                Index.Parameters[ parameterName ] = XmlUtils.GetRequiredAttribute( pParameter, "value" );

                // Parameters are read after the basePath attribute, so a parameter named BasePath
                // overrides it. When a name repeats, the last value wins.
                if( parameterName == "BasePath" )
                {
                    Index.BasePath = Index.Parameters[ parameterName ];
                }

            }

            XmlElement pFilterNode = xeConfig[ "rawTextFileExtensions" ];

            if( pFilterNode != null )
            {
                String parameter = pFilterNode.InnerText;
                // Entries are split on single spaces only. Repeated spaces give empty entries, and
                // line breaks stay inside an entry.
                RawTextFileExtensions = new List<string>( parameter.Split( ' ' ) );
            }
            else
            {
                RawTextFileExtensions = new List<string>();
            }

            XmlElement pMaxFileSize = xeConfig[ "maxFileSize" ];

            if( pMaxFileSize != null )
            {
                // The value is in bytes and is parsed as Int64; a non-numeric value throws
                // FormatException.
                MaxFileSize = Int64.Parse( XmlUtils.GetRequiredAttribute( pMaxFileSize, "bytes" ) );
            }
            else
            {
                //по умолчанию у нас эта константа равна 128 МБ, если не указано иное значение
                MaxFileSize = 1024 * 1024 * 128;
            }

            // Инициализируем дополнительные фильтры
            XmlElement pAdditionalFiltersNode = xeConfig[ "additionalFilters" ];
            AdditionalFilters = new Dictionary<string, AdditionalFilterConfiguration>();
            if( pAdditionalFiltersNode != null )
            {
                foreach( XmlElement pFilterNode2 in pAdditionalFiltersNode.SelectNodes( "additionalFilter" ) )
                {
                    AdditionalFilterConfiguration oAfc = new AdditionalFilterConfiguration(
                        XmlUtils.GetRequiredAttribute( pFilterNode2, "application" ),
                        XmlUtils.GetRequiredAttribute( pFilterNode2, "argumentsPattern" ) );

                    // Dictionary.Add throws ArgumentException when two additionalFilter elements
                    // share an extension. Keys are kept as written, but AdditionalFilters looks
                    // them up by the lower-cased extension, so only lower-case keys can match.
                    AdditionalFilters.Add( XmlUtils.GetRequiredAttribute( pFilterNode2, "extension" ),
                        oAfc );
                }
            }

            // Инициализируем фильтр стоп-слов
            StopWordsFilter = new StopWordsFilterConfiguration();
            // Without a stopWordsFilter element the filter stays enabled with no word list, so the
            // index uses StandardAnalyzer.
            StopWordsFilter.IsEnabled = true;
            StopWordsFilter.Words = null;

            XmlElement pStopWordsFilter = xeConfig[ "stopWordsFilter" ];
            if( pStopWordsFilter != null )
            {
                // Once the element is present the enabled attribute is required. Any value other
                // than "true", in any case, disables the filter.
                StopWordsFilter.IsEnabled =
                    String.Equals(
                        XmlUtils.GetRequiredAttribute( pStopWordsFilter, "enabled" ), "true",
                        StringComparison.OrdinalIgnoreCase );
                XmlElement pWordsNode = pStopWordsFilter[ "words" ];
                if( pWordsNode != null )
                {
                    String parameter = pWordsNode.InnerText;
                    // Splitting works as for rawTextFileExtensions. An empty words element yields
                    // one empty word, not an empty array, so StopAnalyzer is still chosen.
                    StopWordsFilter.Words = parameter.Split( ' ' );
                }
            }
        }

        public FulltextServiceConfig() { }
    }
}
