/*
 * Fetches one content version by id in a single GraphQL query. It returns the version's metadata
 * (version, title, author id, created and updated times, automatic push text and date) and two
 * field trees: structureFields, the field definitions with options, validation settings and
 * translations, and contentFields, the field values. GraphQL selections cannot recurse, so both
 * trees are written out level by level to a fixed depth inside Query. The only input is CurrentId,
 * which Variables exposes as currentId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// structureFields entries are selected by concrete type through three inline fragments.
    /// StructureFieldSelector brings options, radio and multiple modes, and selectable options and
    /// images with translated values. StructureField brings type, crop size, text, map, date and
    /// rating settings, the required flag, and validation type and regex. StructureFieldGroup
    /// brings page, component id, icon url and nested structureFields. The lists nest five levels
    /// deep, and a group at the fifth level returns its own metadata but not its children. Only the
    /// groups at the second and third levels also request __typename.
    /// </summary>
    public class GetFormUserResponseRequest : GraphQLRequest
    {
        /// <summary>
        /// Has a public setter, and Variables reads it on each access, so changing it after
        /// construction changes the requested id. It must not be null, because the query declares
        /// $currentId as String!.
        /// </summary>
        public string CurrentId { get; set; }
        /// <summary>
        /// contentFields uses six fragments. Text and HTML fields carry per-locale key and value
        /// lists, and HTML also carries CSS lists. Selectors add selected options, maps add a
        /// coordinate with format and metadata, and groups hold nested contentFields. Groups nest
        /// through five levels, and the fifth level has no group fragment, so a group there comes
        /// back with none of its fields. In media fields the aliases key: locale, value: media and
        /// type: __typename turn each per-locale media entry into the same key and value shape,
        /// with type holding the concrete type name such as Image, Video or Document.
        /// </summary>
        public override string Query => @"query( $currentId: String!)
{
  contentVersion(id: $currentId) {
    id
    version
    title
    version
    authorId
    created
    updated
    automaticPushText
    automaticPushDate
    structureFields {
      ... on StructureFieldSelector {
        name
        options {
          key
          value
        }
        path
        repeatable
        indexable
        translatable
        multiple
        isRadioButton
        withImages
        selOptions {
          key
          valueTranslatable {
            defaultLocale
            value {
              key
              value
            }
          }
        }
        selImages {
          key
          text
          media {
            id
            path
            url
          }
          valueTranslatable {
            defaultLocale
            value {
              key
              text
              media {
                id
                path
                url
              }
            }
          }
        }
        nameTranslatable {
          defaultLocale
          value {
            key
            value
          }
        }
        required
      }
      ... on StructureField {
        nameTranslatable {
          defaultLocale
          value {
            key
            value
          }
        }
        options {
          key
          value
        }
        name
        path
        repeatable
        indexable
        type
        translatable
        crop {
          height
          width
        }
        multilineText
        complexHtmlEditor
        mapType
        dateType
        ratingType
        ratingValue
        required
        validationType
        validationRegex
      }
      ... on StructureFieldGroup {
        name
        nameTranslatable {
          defaultLocale
          value {
            key
            value
          }
        }
        options {
          key
          value
        }
        path
        repeatable
        indexable
        page
        componentId
        iconUrl
        structureFields {
          ... on StructureFieldSelector {
            name
            options {
              key
              value
            }
            path
            repeatable
            indexable
            translatable
            multiple
            isRadioButton
            withImages
            selOptions {
              key
              valueTranslatable {
                defaultLocale
                value {
                  key
                  value
                }
              }
            }
            selImages {
              key
              text
              media {
                id
                path
                url
              }
              valueTranslatable {
                defaultLocale
                value {
                  key
                  text
                  media {
                    id
                    path
                    url
                  }
                }
              }
            }
            nameTranslatable {
              defaultLocale
              value {
                key
                value
              }
            }
            required
          }
          ... on StructureField {
            nameTranslatable {
              defaultLocale
              value {
                key
                value
              }
            }
            options {
              key
              value
            }
            name
            path
            repeatable
            indexable
            type
            translatable
            crop {
              height
              width
            }
            multilineText
            complexHtmlEditor
            mapType
            dateType
            ratingType
            ratingValue
            required
            validationType
            validationRegex
          }
          ... on StructureFieldGroup {
            name
            nameTranslatable {
              defaultLocale
              value {
                key
                value
              }
            }
            options {
              key
              value
            }
            path
            repeatable
            indexable
            page
            componentId
            iconUrl
            __typename
            structureFields {
              ... on StructureFieldSelector {
                name
                options {
                  key
                  value
                }
                path
                repeatable
                indexable
                translatable
                multiple
                isRadioButton
                withImages
                selOptions {
                  key
                  valueTranslatable {
                    defaultLocale
                    value {
                      key
                      value
                    }
                  }
                }
                selImages {
                  key
                  text
                  media {
                    id
                    path
                    url
                  }
                  valueTranslatable {
                    defaultLocale
                    value {
                      key
                      text
                      media {
                        id
                        path
                        url
                      }
                    }
                  }
                }
                nameTranslatable {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                required
              }
              ... on StructureField {
                nameTranslatable {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                options {
                  key
                  value
                }
                name
                path
                repeatable
                indexable
                type
                translatable
                crop {
                  height
                  width
                }
                multilineText
                complexHtmlEditor
                mapType
                dateType
                ratingType
                ratingValue
                required
                validationType
                validationRegex
              }
              ... on StructureFieldGroup {
                name
                nameTranslatable {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                options {
                  key
                  value
                }
                path
                repeatable
                indexable
                page
                componentId
                iconUrl
                __typename
                structureFields {
                  ... on StructureFieldSelector {
                    name
                    options {
                      key
                      value
                    }
                    path
                    repeatable
                    indexable
                    translatable
                    multiple
                    isRadioButton
                    withImages
                    selOptions {
                      key
                      valueTranslatable {
                        defaultLocale
                        value {
                          key
                          value
                        }
                      }
                    }
                    selImages {
                      key
                      text
                      media {
                        id
                        path
                        url
                      }
                      valueTranslatable {
                        defaultLocale
                        value {
                          key
                          text
                          media {
                            id
                            path
                            url
                          }
                        }
                      }
                    }
                    nameTranslatable {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    required
                  }
                  ... on StructureField {
                    nameTranslatable {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    options {
                      key
                      value
                    }
                    name
                    path
                    repeatable
                    indexable
                    type
                    translatable
                    crop {
                      height
                      width
                    }
                    multilineText
                    complexHtmlEditor
                    mapType
                    dateType
                    ratingType
                    ratingValue
                    required
                    validationType
                    validationRegex
                  }
                  ... on StructureFieldGroup {
                    name
                    nameTranslatable {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    options {
                      key
                      value
                    }
                    path
                    repeatable
                    indexable
                    page
                    componentId
                    iconUrl
                    structureFields {
                      ... on StructureFieldSelector {
                        name
                        options {
                          key
                          value
                        }
                        path
                        repeatable
                        indexable
                        translatable
                        multiple
                        isRadioButton
                        withImages
                        selOptions {
                          key
                          valueTranslatable {
                            defaultLocale
                            value {
                              key
                              value
                            }
                          }
                        }
                        selImages {
                          key
                          text
                          media {
                            id
                            path
                            url
                          }
                          valueTranslatable {
                            defaultLocale
                            value {
                              key
                              text
                              media {
                                id
                                path
                                url
                              }
                            }
                          }
                        }
                        nameTranslatable {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        required
                      }
                      ... on StructureField {
                        nameTranslatable {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        options {
                          key
                          value
                        }
                        name
                        path
                        repeatable
                        indexable
                        type
                        translatable
                        crop {
                          height
                          width
                        }
                        multilineText
                        complexHtmlEditor
                        mapType
                        dateType
                        ratingType
                        ratingValue
                        required
                        validationType
                        validationRegex
                      }
                      ... on StructureFieldGroup {
                        name
                        nameTranslatable {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        options {
                          key
                          value
                        }
                        path
                        repeatable
                        indexable
                        page
                        componentId
                        iconUrl
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
    contentFields {
      ... on ContentFieldText {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        translatable
        valueRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        value
        controlId
      }
      ... on ContentFieldHtml {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        translatable
        valueRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        value
        cssRawList {
          defaultLocale
          value {
            key
            value
          }
        }
        cssList
        controlId
      }
      ... on ContentFieldMedia {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        translatable
        mediaId
        originalMediaId
        mediaIdRaw {
          defaultLocale
          value {
            __typename
            key: locale
            id
            value: media {
              type: __typename
              ... on Image {
                id
                path
                url
              }
              ... on Video {
                id
                path
                url
              }
              ... on Document {
                id
                path
                url
              }
            }
            cropId
            croppedMedia {
              type: __typename
              ... on Image {
                id
                path
                url
              }
              ... on Video {
                id
                path
                url
              }
              ... on Document {
                id
                path
                url
              }
            }
          }
        }
        media {
          type: __typename
          ... on Image {
            id
            path
            url
          }
          ... on Video {
            id
            path
            url
          }
          ... on Document {
            id
            path
            url
          }
        }
        controlId
      }
      ... on ContentFieldSelector {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        translatable
        selectedOptionsRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        selectedOptions
        controlId
      }
      ... on ContentFieldMap {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        controlId
        map {
          coordinate {
            latitude
            longitude
          }
          format
          metadata
        }
      }
      ... on ContentFieldGroup {
        nameRaw {
          defaultLocale
          value {
            key
            value
          }
        }
        name
        path
        translatable
        controlId
        contentFields {
          ... on ContentFieldText {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            translatable
            valueRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            value
            controlId
          }
          ... on ContentFieldHtml {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            translatable
            valueRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            value
            cssRawList {
              defaultLocale
              value {
                key
                value
              }
            }
            cssList
            controlId
          }
          ... on ContentFieldMedia {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            translatable
            mediaId
            originalMediaId
            mediaIdRaw {
              defaultLocale
              value {
                type: __typename
                key: locale
                id
                value: media {
                  type: __typename
                  ... on Image {
                    id
                    path
                    url
                  }
                  ... on Video {
                    id
                    path
                    url
                  }
                  ... on Document {
                    id
                    path
                    url
                  }
                }
                cropId
                croppedMedia {
                  type: __typename
                  ... on Image {
                    id
                    path
                    url
                  }
                  ... on Video {
                    id
                    path
                    url
                  }
                  ... on Document {
                    id
                    path
                    url
                  }
                }
              }
            }
            media {
              type: __typename
              ... on Image {
                id
                path
                url
              }
              ... on Video {
                id
                path
                url
              }
              ... on Document {
                id
                path
                url
              }
            }
            controlId
          }
          ... on ContentFieldSelector {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            translatable
            selectedOptionsRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            selectedOptions
            controlId
          }
          ... on ContentFieldMap {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            controlId
            map {
              coordinate {
                latitude
                longitude
              }
              format
              metadata
            }
          }
          ... on ContentFieldGroup {
            nameRaw {
              defaultLocale
              value {
                key
                value
              }
            }
            name
            path
            translatable
            controlId
            contentFields {
              ... on ContentFieldText {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                translatable
                valueRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                value
                controlId
              }
              ... on ContentFieldHtml {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                translatable
                valueRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                value
                cssRawList {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                cssList
                controlId
              }
              ... on ContentFieldMedia {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                translatable
                mediaId
                originalMediaId
                mediaIdRaw {
                  defaultLocale
                  value {
                    __typename
                    type: __typename
                    key: locale
                    id
                    value: media {
                      __typename
                      type: __typename
                      ... on Image {
                        id
                        path
                        url
                      }
                      ... on Video {
                        id
                        path
                        url
                      }
                      ... on Document {
                        id
                        path
                        url
                      }
                    }
                    cropId
                    croppedMedia {
                      __typename
                      type: __typename
                      ... on Image {
                        id
                        path
                        url
                      }
                      ... on Video {
                        id
                        path
                        url
                      }
                      ... on Document {
                        id
                        path
                        url
                      }
                    }
                  }
                }
                media {
                  __typename
                  type: __typename
                  ... on Image {
                    id
                    path
                    url
                  }
                  ... on Video {
                    id
                    path
                    url
                  }
                  ... on Document {
                    id
                    path
                    url
                  }
                }
                controlId
              }
              ... on ContentFieldSelector {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                translatable
                selectedOptionsRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                selectedOptions
                controlId
              }
              ... on ContentFieldMap {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                controlId
                map {
                  coordinate {
                    latitude
                    longitude
                  }
                  format
                  metadata
                }
              }
              ... on ContentFieldGroup {
                nameRaw {
                  defaultLocale
                  value {
                    key
                    value
                  }
                }
                name
                path
                translatable
                controlId
                contentFields {
                  ... on ContentFieldText {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    translatable
                    valueRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    value
                    controlId
                  }
                  ... on ContentFieldHtml {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    translatable
                    valueRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    value
                    cssRawList {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    cssList
                    controlId
                  }
                  ... on ContentFieldMedia {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    translatable
                    mediaId
                    originalMediaId
                    mediaIdRaw {
                      defaultLocale
                      value {
                        __typename
                        type: __typename
                        key: locale
                        id
                        value: media {
                          __typename
                          type: __typename
                          ... on Image {
                            id
                            path
                            url
                          }
                          ... on Video {
                            id
                            path
                            url
                          }
                          ... on Document {
                            id
                            path
                            url
                          }
                        }
                        cropId
                        croppedMedia {
                          __typename
                          type: __typename
                          ... on Image {
                            id
                            path
                            url
                          }
                          ... on Video {
                            id
                            path
                            url
                          }
                          ... on Document {
                            id
                            path
                            url
                          }
                        }
                      }
                    }
                    media {
                      __typename
                      type: __typename
                      ... on Image {
                        id
                        path
                        url
                      }
                      ... on Video {
                        id
                        path
                        url
                      }
                      ... on Document {
                        id
                        path
                        url
                      }
                    }
                    controlId
                  }
                  ... on ContentFieldSelector {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    translatable
                    selectedOptionsRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    selectedOptions
                    controlId
                  }
                  ... on ContentFieldMap {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    controlId
                    map {
                      coordinate {
                        latitude
                        longitude
                      }
                      format
                      metadata
                    }
                  }
                  ... on ContentFieldGroup {
                    nameRaw {
                      defaultLocale
                      value {
                        key
                        value
                      }
                    }
                    name
                    path
                    translatable
                    controlId
                    contentFields {
                      ... on ContentFieldText {
                        nameRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        name
                        path
                        translatable
                        valueRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        value
                        controlId
                      }
                      ... on ContentFieldHtml {
                        nameRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        name
                        path
                        translatable
                        valueRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        value
                        cssRawList {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        cssList
                        controlId
                      }
                      ... on ContentFieldMedia {
                        nameRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        name
                        path
                        translatable
                        mediaId
                        originalMediaId
                        mediaIdRaw {
                          defaultLocale
                          value {
                            __typename
                            type: __typename
                            key: locale
                            id
                            value: media {
                              __typename
                              type: __typename
                              ... on Image {
                                id
                                path
                                url
                              }
                              ... on Video {
                                id
                                path
                                url
                              }
                              ... on Document {
                                id
                                path
                                url
                              }
                            }
                            cropId
                            croppedMedia {
                              __typename
                              type: __typename
                              ... on Image {
                                id
                                path
                                url
                              }
                              ... on Video {
                                id
                                path
                                url
                              }
                              ... on Document {
                                id
                                path
                                url
                              }
                            }
                          }
                        }
                        media {
                          __typename
                          type: __typename
                          ... on Image {
                            id
                            path
                            url
                          }
                          ... on Video {
                            id
                            path
                            url
                          }
                          ... on Document {
                            id
                            path
                            url
                          }
                        }
                        controlId
                      }
                      ... on ContentFieldSelector {
                        nameRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        name
                        path
                        translatable
                        selectedOptionsRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        selectedOptions
                        controlId
                      }
                      ... on ContentFieldMap {
                        nameRaw {
                          defaultLocale
                          value {
                            key
                            value
                          }
                        }
                        name
                        path
                        controlId
                        map {
                          coordinate {
                            latitude
                            longitude
                          }
                          format
                          metadata
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
";
        /// <summary>
        /// An anonymous object rebuilt on each read. Its member name currentId matches the
        /// $currentId variable declared at the head of the query text, which is how GraphQL binds
        /// the value.
        /// </summary>
        public override object Variables => new
        {
            currentId = CurrentId
        };

        /// <summary>
        /// Takes the content version id that fills $currentId. Nothing is checked here, so a null
        /// or empty id is stored as given.
        /// </summary>
        public GetFormUserResponseRequest(string currentId)
        {
            // Query returns the same literal on every read, so CurrentId is the only state that
            // differs between instances.
            CurrentId = currentId;
        }
    }
}
