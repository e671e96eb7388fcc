using System;
using System.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail.Xml
{
	/// <summary>
	/// Reads an XML fragment (several top-level elements, as stored in audit trails and message
	/// blobs) as a document: the nodes of the inner reader appear inside a document element of the
	/// given name, one level deeper than in the fragment.
	/// </summary>
	public class XmlFragmentReader : XmlReader
	{
		private enum State
		{
			Initial,
			DocStart,
			Inner,
			DocEnd,
			EndOfFile,
			Closed
		}

		private readonly XmlReader m_inner;
		private readonly string m_docElementName;
		/// <summary>
		/// States advance in this order: Initial, DocStart (document element start), Inner (once
		/// per inner node), DocEnd (document element end), EndOfFile. Close moves any state to
		/// Closed.
		/// </summary>
		private State m_state = State.Initial;

		/// <summary>
		/// The inner reader must accept fragments (ConformanceLevel.Fragment) and is closed with
		/// this reader.
		/// </summary>
		public XmlFragmentReader(string docElementName, XmlReader inner)
		{
			if (docElementName == null)
				throw new ArgumentNullException("docElementName");
			if (inner == null)
				throw new ArgumentNullException("inner");
			m_inner = inner;
			// The name is added to the inner reader's name table. Callers that compare names by
			// reference against that table will then match it.
			m_docElementName = inner.NameTable != null ? inner.NameTable.Add(docElementName) : docElementName;
		}

		private bool IsOnDocElement
		{
			get { return m_state == State.DocStart || m_state == State.DocEnd; }
		}

		public override bool Read()
		{
			switch (m_state)
			{
				// The first Read only reports the document element start. The inner reader is not
				// advanced yet.
				case State.Initial:
					m_state = State.DocStart;
					return true;
				// If the fragment is empty, the state goes straight from DocStart to DocEnd. The
				// document element then has a start and an end and nothing between them.
				case State.DocStart:
				case State.Inner:
					// The fragment's nodes follow the document element start; its end comes after
					// the last of them.
					m_state = m_inner.Read() ? State.Inner : State.DocEnd;
					return true;
				case State.DocEnd:
					m_state = State.EndOfFile;
					// After the document element end, Read returns false. EndOfFile and Closed
					// keep returning false.
					return false;
				default:
					return false;
			}
		}

		public override XmlNodeType NodeType
		{
			get
			{
				switch (m_state)
				{
					case State.DocStart:
						// IsEmptyElement is false here even for an empty fragment, so consumers
						// always see a separate end element.
						return XmlNodeType.Element;
					case State.DocEnd:
						return XmlNodeType.EndElement;
					case State.Inner:
						return m_inner.NodeType;
					default:
						return XmlNodeType.None;
				}
			}
		}

		public override string LocalName
		{
			get { return IsOnDocElement ? m_docElementName : (m_state == State.Inner ? m_inner.LocalName : string.Empty); }
		}

		public override string Name
		{
			get { return IsOnDocElement ? m_docElementName : (m_state == State.Inner ? m_inner.Name : string.Empty); }
		}

		public override string NamespaceURI
		{
			get { return m_state == State.Inner ? m_inner.NamespaceURI : string.Empty; }
		}

		public override string Prefix
		{
			get { return m_state == State.Inner ? m_inner.Prefix : string.Empty; }
		}

		public override string Value
		{
			get { return m_state == State.Inner ? m_inner.Value : string.Empty; }
		}

		public override int Depth
		{
			// Example: a top-level fragment element at inner depth 0 reports depth 1, one level
			// under the document element at depth 0.
			get { return m_state == State.Inner ? m_inner.Depth + 1 : 0; }
		}

		public override string BaseURI
		{
			get { return m_inner.BaseURI; }
		}

		public override bool IsEmptyElement
		{
			get { return m_state == State.Inner && m_inner.IsEmptyElement; }
		}

		public override int AttributeCount
		{
			get { return m_state == State.Inner ? m_inner.AttributeCount : 0; }
		}

		public override bool EOF
		{
			get { return m_state == State.EndOfFile; }
		}

		public override ReadState ReadState
		{
			get
			{
				switch (m_state)
				{
					case State.Initial:
						return ReadState.Initial;
					case State.EndOfFile:
						return ReadState.EndOfFile;
					case State.Closed:
						return ReadState.Closed;
					default:
						return ReadState.Interactive;
				}
			}
		}

		public override XmlNameTable NameTable
		{
			get { return m_inner.NameTable; }
		}

		public override string GetAttribute(int i)
		{
			// The document element has no attributes, so every index is out of range there. The
			// name-based lookups below return null or false instead of throwing.
			if (m_state != State.Inner)
				throw new ArgumentOutOfRangeException("i");
			return m_inner.GetAttribute(i);
		}

		public override string GetAttribute(string name)
		{
			return m_state == State.Inner ? m_inner.GetAttribute(name) : null;
		}

		public override string GetAttribute(string name, string namespaceURI)
		{
			return m_state == State.Inner ? m_inner.GetAttribute(name, namespaceURI) : null;
		}

		public override void MoveToAttribute(int i)
		{
			if (m_state != State.Inner)
				throw new ArgumentOutOfRangeException("i");
			m_inner.MoveToAttribute(i);
		}

		public override bool MoveToAttribute(string name)
		{
			return m_state == State.Inner && m_inner.MoveToAttribute(name);
		}

		public override bool MoveToAttribute(string name, string ns)
		{
			return m_state == State.Inner && m_inner.MoveToAttribute(name, ns);
		}

		public override bool MoveToElement()
		{
			return m_state == State.Inner && m_inner.MoveToElement();
		}

		public override bool MoveToFirstAttribute()
		{
			return m_state == State.Inner && m_inner.MoveToFirstAttribute();
		}

		public override bool MoveToNextAttribute()
		{
			return m_state == State.Inner && m_inner.MoveToNextAttribute();
		}

		public override bool ReadAttributeValue()
		{
			return m_state == State.Inner && m_inner.ReadAttributeValue();
		}

		public override string LookupNamespace(string prefix)
		{
			// Namespace lookups always go to the inner reader, even while positioned on the
			// document element.
			return m_inner.LookupNamespace(prefix);
		}

		public override void ResolveEntity()
		{
			m_inner.ResolveEntity();
		}

		public override void Close()
		{
			// The inner reader is closed first. If that call throws, this reader's state stays
			// unchanged.
			m_inner.Close();
			m_state = State.Closed;
		}
	}
}
