using System.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail.Xml
{
	/// <summary>
	/// Reads an XML fragment (several top-level elements, as stored in audit trail and message
	/// blobs) as one document: the nodes of the inner reader appear inside a root element of the
	/// given name.
	/// </summary>
	public class XmlFragmentReader : XmlReader
	{
		private enum State
		{
			Initial,
			RootStart,
			Inner,
			RootEnd,
			Done
		}

		private readonly string m_rootName;
		private readonly XmlReader m_inner;
		private State m_state = State.Initial;

		/// <summary>
		/// Wraps the reader; it should be created with <see cref="ConformanceLevel.Fragment"/>.
		/// </summary>
		/// <param name="rootElementName">Name of the root element put around the fragment.</param>
		/// <param name="pInnerReader">Reader over the fragment.</param>
		public XmlFragmentReader(string rootElementName, XmlReader pInnerReader)
		{
			m_inner = pInnerReader;
			m_rootName = pInnerReader.NameTable.Add(rootElementName);
		}

		private bool OnRoot => m_state == State.RootStart || m_state == State.RootEnd;

		public override bool Read()
		{
			switch (m_state)
			{
				case State.Initial:
					m_state = State.RootStart;
					return true;
				case State.RootStart:
				case State.Inner:
					// The inner reader ends at its end of file; the root end element follows.
					m_state = m_inner.Read() ? State.Inner : State.RootEnd;
					return true;
				default:
					m_state = State.Done;
					return false;
			}
		}

		public override XmlNodeType NodeType
		{
			get
			{
				switch (m_state)
				{
					case State.RootStart: return XmlNodeType.Element;
					case State.RootEnd: return XmlNodeType.EndElement;
					case State.Inner: return m_inner.NodeType;
					default: return XmlNodeType.None;
				}
			}
		}

		public override string LocalName => OnRoot ? m_rootName : (m_state == State.Inner ? m_inner.LocalName : string.Empty);
		public override string Name => OnRoot ? m_rootName : (m_state == State.Inner ? m_inner.Name : string.Empty);
		public override string NamespaceURI => m_state == State.Inner ? m_inner.NamespaceURI : string.Empty;
		public override string Prefix => m_state == State.Inner ? m_inner.Prefix : string.Empty;
		public override string Value => m_state == State.Inner ? m_inner.Value : string.Empty;
		public override int Depth => m_state == State.Inner ? m_inner.Depth + 1 : 0;
		public override string BaseURI => m_inner.BaseURI;
		public override bool IsEmptyElement => m_state == State.Inner && m_inner.IsEmptyElement;
		public override int AttributeCount => m_state == State.Inner ? m_inner.AttributeCount : 0;
		public override bool EOF => m_state == State.Done;
		public override ReadState ReadState
		{
			get
			{
				switch (m_state)
				{
					case State.Initial: return ReadState.Initial;
					case State.Done: return ReadState.EndOfFile;
					default: return ReadState.Interactive;
				}
			}
		}
		public override XmlNameTable NameTable => m_inner.NameTable;

		public override string GetAttribute(int i) => m_state == State.Inner ? m_inner.GetAttribute(i) : null;
		public override string GetAttribute(string name) => m_state == State.Inner ? m_inner.GetAttribute(name) : null;
		public override string GetAttribute(string name, string namespaceURI) => m_state == State.Inner ? m_inner.GetAttribute(name, namespaceURI) : null;
		public override string LookupNamespace(string prefix) => m_inner.LookupNamespace(prefix);
		public override bool MoveToAttribute(string name) => m_state == State.Inner && m_inner.MoveToAttribute(name);
		public override bool MoveToAttribute(string name, string ns) => m_state == State.Inner && m_inner.MoveToAttribute(name, ns);
		public override void MoveToAttribute(int i)
		{
			if (m_state == State.Inner)
				m_inner.MoveToAttribute(i);
		}
		public override bool MoveToElement() => m_state == State.Inner && m_inner.MoveToElement();
		public override bool MoveToFirstAttribute() => m_state == State.Inner && m_inner.MoveToFirstAttribute();
		public override bool MoveToNextAttribute() => m_state == State.Inner && m_inner.MoveToNextAttribute();
		public override bool ReadAttributeValue() => m_state == State.Inner && m_inner.ReadAttributeValue();

		public override void ResolveEntity()
		{
			if (m_state == State.Inner)
				m_inner.ResolveEntity();
		}

		public override void Close()
		{
			m_inner.Close();
			m_state = State.Done;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				((System.IDisposable)m_inner).Dispose();
			base.Dispose(disposing);
		}
	}
}
