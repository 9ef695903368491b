-- SQLite schema of the sample database. Sections are appended per area.

-- == APIShared: dosing severity levels ==
CREATE TABLE galritix_dosing_severity_level (
    severity_level_code INTEGER NOT NULL PRIMARY KEY,
    severity_level_desc TEXT NOT NULL,
    severity_level_message_text TEXT,
    geri_severity_level_code TEXT,
    pedi_severity_level_code TEXT
);

-- == Jobs 22-25: prices, supply data, controlled substances, high-risk drugs ==
-- Packaged-drug prices (PackagedDrug_LoadPrices); price_type_cd is a code of type 74.
CREATE TABLE galritix_packageddrug_price (
    pdid TEXT NOT NULL,
    price_type_cd TEXT NOT NULL,
    effective_date TEXT NOT NULL,
    price NUMERIC NOT NULL,
    current_price_ind TEXT NOT NULL,
    PRIMARY KEY (pdid, price_type_cd, effective_date)
);
-- Product prices: a product is a drug concept named by its UnivID text.
CREATE TABLE galritix_product_price_type (
    price_type_id INTEGER NOT NULL PRIMARY KEY,
    short_description TEXT NOT NULL,
    long_description TEXT NOT NULL,
    price_type_definition TEXT
);
CREATE TABLE galritix_product (
    galritix_product_id INTEGER NOT NULL PRIMARY KEY,
    drugunivid TEXT NOT NULL
);
CREATE TABLE galritix_product_price (
    galritix_product_id INTEGER NOT NULL,
    price_type_id INTEGER NOT NULL,
    price_effective_date TEXT NOT NULL,
    price NUMERIC NOT NULL,
    price_quantity NUMERIC NOT NULL,
    price_uom_id INTEGER NOT NULL,
    currency_code TEXT NOT NULL,
    PRIMARY KEY (galritix_product_id, price_type_id, price_effective_date)
);
CREATE TABLE galritix_price_attribute (
    attribute_code TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    attribute_type_description TEXT NOT NULL,
    type_length INTEGER NOT NULL,
    type_precision INTEGER NOT NULL
);
CREATE TABLE galritix_product_price_attribute (
    galritix_product_id INTEGER NOT NULL,
    price_type_id INTEGER NOT NULL,
    price_effective_date TEXT NOT NULL,
    attribute_code TEXT NOT NULL,
    property_value TEXT,
    PRIMARY KEY (galritix_product_id, price_type_id, price_effective_date, attribute_code)
);
-- Labelers (every packaged drug's labelerid must be here) and the labelers of a dispensable drug.
CREATE TABLE galritix_labeler (
    labelerid TEXT NOT NULL PRIMARY KEY,
    labeler_name TEXT NOT NULL
);
CREATE TABLE galritix_dispensable_labeler (
    medid INTEGER NOT NULL,
    labelerid TEXT NOT NULL,
    repackager_cd TEXT,
    pkg_prod_name_link_ind TEXT NOT NULL,
    PRIMARY KEY (medid, labelerid)
);
-- Clinical quantity of each packaged drug; medidsn numbers the distinct quantities of a medid.
CREATE TABLE galritix_clinical_quantity (
    pdid TEXT NOT NULL PRIMARY KEY,
    medid INTEGER NOT NULL,
    medidsn INTEGER NOT NULL,
    clnqtysubunitqty NUMERIC,
    clnqtysubuomdesc TEXT,
    clnqtypkgdesc TEXT,
    clnqtydesc TEXT NOT NULL,
    erxqty NUMERIC,
    erxscriptuomdesc TEXT,
    erxscriptpotunitcd TEXT
);
-- Moves of a packaged drug from one dispensable drug to another, and their reasons.
CREATE TABLE galritix_pkgdrug_move_history (
    pdid TEXT NOT NULL,
    move_type_cd TEXT NOT NULL,
    production_date TEXT NOT NULL,
    prev_medid INTEGER NOT NULL,
    prev_name_source_cd TEXT,
    prev_old_status_cd TEXT,
    prev_new_status_cd TEXT,
    prev_med_desc TEXT,
    curr_medid INTEGER NOT NULL,
    curr_name_source_cd TEXT,
    curr_old_status_cd TEXT,
    curr_new_status_cd TEXT,
    curr_med_desc TEXT,
    PRIMARY KEY (pdid, move_type_cd, production_date)
);
CREATE TABLE galritix_pkgdrug_move_reason (
    pdid TEXT NOT NULL,
    move_type_cd TEXT NOT NULL,
    production_date TEXT NOT NULL,
    move_reason_cd TEXT NOT NULL,
    PRIMARY KEY (pdid, move_type_cd, production_date, move_reason_cd)
);
-- Relationships between FDA applications (reference product and biosimilar); a packaged drug's
-- application number is its extended property 8801 in galritix_packageddrug_value.
CREATE TABLE galritix_fda_app_relationship (
    appl_id_reference TEXT NOT NULL,
    appl_type_reference TEXT NOT NULL,
    appl_id_biosimilar TEXT NOT NULL,
    appl_type_biosimilar TEXT NOT NULL,
    appl_relationship_type_id TEXT NOT NULL,
    start_date TEXT NOT NULL,
    end_date TEXT,
    PRIMARY KEY (appl_id_reference, appl_id_biosimilar)
);
-- Controlled substances: federal and state schedules and PDMP monitoring per drug UnivID text
-- (e.g. 'GALRITIX.DISPDRUG+1234'); dates are yyyyMMdd text, a null enddate is still active.
-- The narcotic flag is extended property 9086 and the federal multi-source flag 9087 of the
-- drug (galritix_*_value); state multi-source entries are in galritix_fcs_statemulticode.
CREATE TABLE galritix_fcs_federalschedule (
    drugunivid TEXT NOT NULL,
    federalschedule_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, startdate)
);
CREATE TABLE galritix_fcs_stateschedule (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    stateschedule_cd TEXT NOT NULL,
    statefederaldiff_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, state_cd, startdate)
);
CREATE TABLE galritix_fcs_pdmpmonitor (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    pdmplisttype_cd TEXT NOT NULL,
    pdmpsource_cd TEXT NOT NULL,
    startdate TEXT NOT NULL,
    enddate TEXT,
    PRIMARY KEY (drugunivid, state_cd, pdmplisttype_cd, startdate)
);
CREATE TABLE galritix_fcs_statemulticode (
    drugunivid TEXT NOT NULL,
    state_cd TEXT NOT NULL,
    multitype_cd TEXT NOT NULL,
    PRIMARY KEY (drugunivid, state_cd, multitype_cd)
);
-- Script DEA codes per subset; a null schedule_cd is the subset's unspecified code.
CREATE TABLE galritix_scriptdea (
    scriptdea_id INTEGER NOT NULL PRIMARY KEY,
    scriptdea_desc TEXT NOT NULL,
    scriptdea_cd TEXT NOT NULL,
    obsolete_date TEXT,
    dea_subset_id INTEGER NOT NULL,
    schedule_cd TEXT
);
-- High-risk records (REMS, boxed warnings), their drugs, versions, actions, monographs, infobytes.
CREATE TABLE galritix_highrisk (
    risk_id INTEGER NOT NULL PRIMARY KEY,
    risk_type_cd TEXT NOT NULL,
    risk_status_cd TEXT NOT NULL,
    risk_group_desc TEXT NOT NULL,
    url_text TEXT,
    start_date TEXT NOT NULL,
    end_date TEXT,
    version_date TEXT NOT NULL,
    replaced_by_risk_id INTEGER REFERENCES galritix_highrisk (risk_id)
);
CREATE TABLE galritix_highrisk_drug (
    drugunivid TEXT NOT NULL,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    PRIMARY KEY (drugunivid, risk_id)
);
CREATE TABLE galritix_highrisk_action (
    action_id INTEGER NOT NULL PRIMARY KEY,
    action_desc TEXT NOT NULL,
    parent_action_id INTEGER
);
CREATE TABLE galritix_highrisk_mitigation (
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    sequence_num INTEGER NOT NULL,
    action_id INTEGER NOT NULL REFERENCES galritix_highrisk_action (action_id),
    actor_cd INTEGER,
    med_cycle_cd TEXT,
    additional_text TEXT,
    PRIMARY KEY (risk_id, sequence_num)
);
CREATE TABLE galritix_highrisk_monograph (
    monograph_id INTEGER NOT NULL PRIMARY KEY,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    monograph_type_cd INTEGER NOT NULL
);
CREATE TABLE galritix_highrisk_monograph_text (
    monograph_id INTEGER NOT NULL REFERENCES galritix_highrisk_monograph (monograph_id),
    line_num INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    PRIMARY KEY (monograph_id, line_num)
);
CREATE TABLE galritix_highrisk_infobyte (
    infobyte_id INTEGER NOT NULL PRIMARY KEY,
    infobyte_desc TEXT NOT NULL,
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    sequence_num INTEGER NOT NULL,
    category_cd INTEGER NOT NULL,
    start_date TEXT NOT NULL,
    end_date TEXT,
    version_date TEXT NOT NULL
);
CREATE TABLE galritix_highrisk_infobyte_action (
    risk_id INTEGER NOT NULL REFERENCES galritix_highrisk (risk_id),
    infobyte_id INTEGER NOT NULL REFERENCES galritix_highrisk_infobyte (infobyte_id),
    sequence_num INTEGER NOT NULL,
    action_id INTEGER NOT NULL REFERENCES galritix_highrisk_action (action_id),
    med_cycle_cd TEXT,
    actor_cd INTEGER,
    PRIMARY KEY (risk_id, infobyte_id, sequence_num)
);

-- == Code tables ==
-- Code types (GALRITIXCodeType) and codes (GALRITIXCode). Indicators are 'Y'/'N'.
CREATE TABLE galritix_codetype (
    codetypeid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singlelineind TEXT NOT NULL DEFAULT 'Y',
    multilineind TEXT NOT NULL DEFAULT 'N'
);
CREATE TABLE galritix_codedefinition (
    codetypeid INTEGER NOT NULL,
    codevalue TEXT NOT NULL,
    description TEXT NOT NULL,
    PRIMARY KEY (codetypeid, codevalue)
);
-- Long descriptions of codes, one row per line (joined in line order).
CREATE TABLE galritix_codelongdesc (
    codetypeid INTEGER NOT NULL,
    codevalue TEXT NOT NULL,
    linenumber INTEGER NOT NULL,
    linetext TEXT NOT NULL,
    PRIMARY KEY (codetypeid, codevalue, linenumber)
);
-- Extended property names; codedefinitiontype is the code type of coded values (0 = not coded).
CREATE TABLE galritix_extprop_name (
    propertyid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    groupcode INTEGER NOT NULL DEFAULT 0,
    codedefinitiontype INTEGER NOT NULL DEFAULT 0
);

-- == Framework status ==
CREATE TABLE galritix_fwstatus (
    versionkey TEXT NOT NULL PRIMARY KEY,
    databaseversion TEXT,
    country TEXT,
    frequency TEXT,
    productiondate TEXT,
    versioncomment TEXT
);

-- == Drug concepts ==
-- One table per concept level. descsearch holds SearchableText of the description,
-- altdescsearch its Metaphone key. gen_mnid is the generic-name DrugName (nametypecode '2').
CREATE TABLE galritix_drugname (
    mnid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    gen_mnid INTEGER,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_routeddrug (
    rmid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    rtid INTEGER NOT NULL,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_routeddoseformdrug (
    rdfmid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    reffederallegendcode TEXT,
    obsoletedate TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_genericdrug (
    hiclseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    gen_mnid INTEGER REFERENCES galritix_drugname (mnid),
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_routedgeneric (
    rtgenid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    rtid INTEGER NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_routeddoseformgeneric (
    rtdfgenid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
-- genericmedid: the dispensable drug (medid) named by the generic name.
CREATE TABLE galritix_dispensablegeneric (
    gcnseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    strengthdesc TEXT,
    strengthabbrev TEXT,
    rtdfgenid INTEGER NOT NULL REFERENCES galritix_routeddoseformgeneric (rtdfgenid),
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    genspecdrugcode TEXT NOT NULL DEFAULT '0',
    genericmedid INTEGER,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    piececount INTEGER NOT NULL DEFAULT 0,
    piececountsourcecode TEXT,
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    consumeravailabilitycode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_dispensabledrug (
    medid INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    descriptiontm TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    strength TEXT,
    strengthuom TEXT,
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    rdfmid INTEGER NOT NULL REFERENCES galritix_routeddoseformdrug (rdfmid),
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    gcnseqnoassigncode TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    piececount INTEGER NOT NULL DEFAULT 0,
    piececountsourcecode TEXT,
    statuscode TEXT NOT NULL DEFAULT '0',
    haspackageddrugsind TEXT NOT NULL DEFAULT 'Y',
    hasequivpackageddrugsind TEXT NOT NULL DEFAULT 'N',
    namesourcecode TEXT,
    reffederaldeaclasscode TEXT,
    reffederallegendcode TEXT,
    refgenericdrugnamecode TEXT,
    refgenerictheraequivcode TEXT,
    hasimagesind TEXT NOT NULL DEFAULT 'N',
    refinnovatorcode TEXT,
    refmultisourcecode TEXT,
    obsoletedate TEXT,
    refprivlabeledprodcode TEXT,
    refrepackagercode TEXT,
    tm_sourcecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
-- pdid is the 11-digit NDC; labelerid is in galritix_labeler (section "Jobs 22-25").
CREATE TABLE galritix_packageddrug (
    pdid TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    brandname TEXT,
    mnid INTEGER NOT NULL REFERENCES galritix_drugname (mnid),
    rtid INTEGER NOT NULL,
    dfid INTEGER NOT NULL,
    medstrength TEXT,
    medstrengthunit TEXT,
    medid INTEGER NOT NULL REFERENCES galritix_dispensabledrug (medid),
    rdfmid INTEGER NOT NULL REFERENCES galritix_routeddoseformdrug (rdfmid),
    rmid INTEGER NOT NULL REFERENCES galritix_routeddrug (rmid),
    genmedid INTEGER,
    gcnseqno INTEGER NOT NULL REFERENCES galritix_dispensablegeneric (gcnseqno),
    rtgenid INTEGER NOT NULL REFERENCES galritix_routedgeneric (rtgenid),
    adddate TEXT,
    nametypecode TEXT NOT NULL,
    singleingredientind TEXT NOT NULL DEFAULT 'Y',
    medicaldeviceind TEXT NOT NULL DEFAULT 'N',
    statuscode TEXT NOT NULL DEFAULT '0',
    labelerid TEXT NOT NULL REFERENCES galritix_labeler (labelerid),
    adddescriptor TEXT,
    alcoholfreecode TEXT,
    authorizedgenericind TEXT NOT NULL DEFAULT 'N',
    bulkchemicalind TEXT NOT NULL DEFAULT 'N',
    hcfadrugcategorycode TEXT,
    hcfadrugtypecode TEXT,
    hcfafdaapprovaldate TEXT,
    hcfafdatheraequivcode TEXT,
    hcfamarketentrydate TEXT,
    cmsreactivationdate TEXT,
    hcfaterminationdate TEXT,
    hcfaunitsperpackage NUMERIC NOT NULL DEFAULT 0,
    hcfaunittypecode TEXT,
    codstatuscode TEXT,
    codstatuseffectivedate TEXT,
    conprice1crrntsourcereasoncode TEXT,
    conprice2crrntsourcereasoncode TEXT,
    fdacurrentarchvdnsdemrktngcat TEXT,
    fdacrntarchvdnsdemrktngenddate TEXT,
    fdacrntarchvnsdemrktngstrtdate TEXT,
    fdacurrentnsdemrktngcat TEXT,
    fdacurrentnsdemarketingenddate TEXT,
    fdacurrentnsdemrktngstartdate TEXT,
    fdalistingsequencenumber INTEGER NOT NULL DEFAULT 0,
    fdaregisteredndcind TEXT NOT NULL DEFAULT 'N',
    fdarepackagedoriginalcore9 TEXT,
    fdbmntndfdaregisteredndcind TEXT,
    federaldeaclasscode TEXT,
    federallegendcode TEXT,
    gennameddrugcode TEXT,
    genmfgcode TEXT,
    gentherequivcode TEXT,
    hasandaind TEXT NOT NULL DEFAULT 'N',
    hasblaind TEXT NOT NULL DEFAULT 'N',
    hasndaind TEXT NOT NULL DEFAULT 'N',
    hasotcmonographind TEXT NOT NULL DEFAULT 'N',
    inactiveingredientreviewind TEXT NOT NULL DEFAULT 'N',
    innerpackind TEXT NOT NULL DEFAULT 'N',
    innovatorind TEXT,
    labelname TEXT,
    labelname25gennamecode TEXT,
    lastpriceverificationdate TEXT,
    latexfreecode TEXT,
    listedmanufacturername TEXT,
    maintenancedrugind TEXT NOT NULL DEFAULT 'N',
    mostrecentadddate TEXT,
    multisourcecode TEXT,
    nadacclassforratesetting TEXT,
    ndcformatted TEXT,
    formatcode TEXT,
    ndcfoundinavlblappsourcesind TEXT NOT NULL DEFAULT 'N',
    needlegauge NUMERIC,
    needlelength NUMERIC,
    obsoletedate TEXT,
    obsoletereasoncode TEXT,
    otherfdasourcecode TEXT,
    outerpackind TEXT NOT NULL DEFAULT 'N',
    packagedescription TEXT,
    packagequantity INTEGER NOT NULL DEFAULT 1,
    packagesize NUMERIC NOT NULL DEFAULT 0,
    packagesizeequiv NUMERIC NOT NULL DEFAULT 0,
    packagesizeunitscode TEXT,
    patientpkginsertind TEXT NOT NULL DEFAULT 'N',
    preservativefreecode TEXT,
    previousndc TEXT,
    privlabeledprodind TEXT,
    reasonnotpricedcode TEXT,
    repackagedoriginalndc TEXT,
    repackagerind TEXT,
    replacementndc TEXT,
    storagecode TEXT,
    sugarfreecode TEXT,
    syringecapacity NUMERIC,
    brandnametm TEXT,
    brandnametmsourcecode TEXT,
    descriptiontm TEXT,
    descriptiontmsourcecode TEXT,
    labelnametm TEXT,
    labelnametmsourcecode TEXT,
    thirdpartyrestrictioncode TEXT,
    top200rank TEXT,
    top50genrank TEXT,
    tradename TEXT,
    unitdosepackagingind TEXT NOT NULL DEFAULT 'N',
    unitofusepackagingind TEXT NOT NULL DEFAULT 'N',
    morphineequivcode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
CREATE TABLE galritix_ingredient (
    hicseqno INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    baseingredid INTEGER NOT NULL,
    statuscode TEXT NOT NULL DEFAULT '0',
    potentiallyinactivecode TEXT,
    descsearch TEXT NOT NULL,
    altdescsearch TEXT NOT NULL
);
-- The ingredients (hicseqno) of a generic drug (hiclseqno).
CREATE TABLE galritix_genericdrug_ingredient (
    hiclseqno INTEGER NOT NULL REFERENCES galritix_genericdrug (hiclseqno),
    hicseqno INTEGER NOT NULL REFERENCES galritix_ingredient (hicseqno),
    PRIMARY KEY (hiclseqno, hicseqno)
);

-- == Extended property values ==
-- One table per concept level: concept id, propertyid (galritix_extprop_name), sequencenumber,
-- propertyvalue; longtextind > 0 marks one line of a multi-line text (sequencenumber = line).
CREATE TABLE galritix_drugname_value (
    mnid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddrug_value (
    rmid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddoseformdrug_value (
    rdfmid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_dispensable_value (
    medid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_genericdrug_value (
    hiclseqno INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routedgeneric_value (
    rtgenid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_routeddoseformgeneric_value (
    rtdfgenid INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_dispensablegeneric_value (
    gcnseqno INTEGER NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_packageddrug_value (
    pdid TEXT NOT NULL, propertyid INTEGER NOT NULL, sequencenumber INTEGER NOT NULL DEFAULT 1,
    propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE galritix_ext_vocab_value (
    extvocabtypecode TEXT NOT NULL, extvocabid TEXT NOT NULL, propertyid INTEGER NOT NULL,
    sequencenumber INTEGER NOT NULL DEFAULT 1, propertyvalue TEXT NOT NULL, longtextind INTEGER NOT NULL DEFAULT 0
);

-- == Interoperability object identifier types ==
CREATE TABLE galritix_hl7objectidtype (
    objectidtypeid TEXT NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    oid TEXT NOT NULL
);

-- == Jobs 16-21: monographs, disclaimers, counselling messages, label warnings ==
-- AHFS monographs: the XML file (under the AHFSXMLRootDirectory setting) and title of each
-- monograph; gen_stmt_ind 1 marks a general statement, gen_stmt_id names a monograph's general statement.
CREATE TABLE galritix_ahfs_mono (
    ahfs_mono_id INTEGER NOT NULL PRIMARY KEY,
    xml_file TEXT NOT NULL,
    title TEXT NOT NULL,
    searchtitle TEXT NOT NULL,
    phonetictitle TEXT NOT NULL,
    gen_stmt_ind INTEGER NOT NULL DEFAULT 0,
    gen_stmt_id INTEGER
);
-- Drug links of AHFS monographs, by dispensable generic UnivID ("GALRITIX.DISPGEN+n").
CREATE TABLE galritix_ahfs_mono_drug (
    ahfs_mono_id INTEGER NOT NULL,
    drugunivid TEXT NOT NULL,
    PRIMARY KEY (ahfs_mono_id, drugunivid)
);
-- AHFS classes (unformatted, e.g. 08120600) of AHFS monographs.
CREATE TABLE galritix_ahfs_mono_class (
    ahfs_mono_id INTEGER NOT NULL,
    class_id TEXT NOT NULL,
    PRIMARY KEY (ahfs_mono_id, class_id)
);
-- The AHFS monograph disclaimer as XML, split over lines; [FDBYEAR] stands for the current year.
CREATE TABLE galritix_ahfs_disclaimer (
    line_seq INTEGER NOT NULL PRIMARY KEY,
    line_text TEXT NOT NULL
);
-- Text monographs by module: DDIM (drug-drug), DFIM (drug-food), PEM (patient education),
-- DRC (dosing). One row per line, in line_seq order; section codes are galritix codes
-- (DDIM 159/168, DFIM 160/169, PEM 156, DRC 505), ref_category is code type 157.
CREATE TABLE galritix_mono_text (
    module TEXT NOT NULL,
    mono_id INTEGER NOT NULL,
    language_id INTEGER NOT NULL,
    text_version TEXT NOT NULL,
    line_seq INTEGER NOT NULL,
    section_code TEXT NOT NULL,
    format_code INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    ref_category TEXT,
    PRIMARY KEY (module, mono_id, language_id, text_version, line_seq)
);
-- Monograph disclaimers by module (General, DDIM, DFIM, PEM), language and text version.
CREATE TABLE galritix_mono_disclaimer (
    module TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    text_version TEXT NOT NULL,
    line_seq INTEGER NOT NULL,
    section_code TEXT NOT NULL,
    format_code INTEGER NOT NULL,
    line_text TEXT NOT NULL,
    PRIMARY KEY (module, language_id, text_version, line_seq)
);
-- Patient counselling messages per language.
CREATE TABLE galritix_cmm (
    cmm_id INTEGER NOT NULL,
    language_id INTEGER NOT NULL,
    prof_msg1 TEXT,
    prof_msg2 TEXT,
    pat_msg1 TEXT,
    pat_msg2 TEXT,
    PRIMARY KEY (cmm_id, language_id)
);
-- Counselling messages of a drug (dispensable drug or generic UnivID).
CREATE TABLE galritix_cmm_drug_link (
    drugunivid TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    cmm_id INTEGER NOT NULL,
    priority INTEGER NOT NULL,
    PRIMARY KEY (drugunivid, language_id, cmm_id)
);
-- Label (auxiliary) warnings per language; the text may run over several lines.
CREATE TABLE galritix_lblw (
    lblw_id TEXT NOT NULL,
    language_id INTEGER NOT NULL,
    line_seq INTEGER NOT NULL,
    warning_text TEXT NOT NULL,
    PRIMARY KEY (lblw_id, language_id, line_seq)
);
-- Label warnings of a dispensable generic (by UnivID).
CREATE TABLE galritix_lblw_drug_link (
    drugunivid TEXT NOT NULL,
    lblw_id TEXT NOT NULL,
    priority INTEGER NOT NULL,
    PRIMARY KEY (drugunivid, lblw_id)
);
-- Vendor codes of a label warning; version_code is galritix code type 75.
CREATE TABLE galritix_lblw_vendor (
    lblw_id TEXT NOT NULL,
    version_code TEXT NOT NULL,
    vendor_code TEXT NOT NULL,
    PRIMARY KEY (lblw_id, version_code)
);
-- == APIShared: custom attributes ==
CREATE TABLE custom_attribute (attribute_name TEXT NOT NULL, item_id TEXT NOT NULL, attribute_value TEXT);

-- == APIShared: clinical code tables ==
-- Read whole by the APIShared code-table classes. Ids 0/NULL in *_id columns mean "none".
-- unit_type_code: 1 mass, 2 volume, 3 quantity, 4 time, 5 area, 6 activity, 9 compound.
-- dose_unit_type_code: 0 not available for dosing, 1 metric dosing unit, 2 dose form unit.
-- conversion_factor: simple units only, to the base unit of the kind (mg, mL, each, minute, m2, IU).
-- A compound unit is component1 per component2 (per component3); patient_parameter_code 1 = weight,
-- 2 = body surface area; parameter_incorporated_unit_id = the unit once the parameter is applied.
CREATE TABLE galritix_master_unit (
    unit_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    unit_type_code INTEGER NOT NULL,
    dose_unit_type_code INTEGER NOT NULL DEFAULT 0,
    conversion_factor NUMERIC,
    component1_unit_id INTEGER,
    component2_unit_id INTEGER,
    component3_unit_id INTEGER,
    patient_parameter_code INTEGER NOT NULL DEFAULT 0,
    parameter_incorporated_unit_id INTEGER
);
CREATE TABLE galritix_master_route (
    route_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    continuous_ind TEXT NOT NULL DEFAULT 'N'
);
CREATE TABLE galritix_master_dosage_form (
    dosage_form_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_dose_type (
    dose_type_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
-- doses_per_day in the unit day; interval_* in interval_unit_id; alternate = same frequency written otherwise.
CREATE TABLE galritix_master_frequency (
    frequency_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL,
    sig_code TEXT NOT NULL,
    doses_per_day NUMERIC NOT NULL DEFAULT 0,
    frequency_amount INTEGER NOT NULL DEFAULT 0,
    frequency_amount_upper INTEGER NOT NULL DEFAULT 0,
    interval_amount NUMERIC,
    interval_amount_upper NUMERIC,
    interval_unit_id INTEGER,
    alternate_frequency_id INTEGER
);
CREATE TABLE galritix_master_gender (
    gender_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_strength_type (
    strength_type_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);
CREATE TABLE galritix_master_strength_status (
    strength_status_id INTEGER NOT NULL PRIMARY KEY,
    description TEXT NOT NULL
);

-- == Jobs 1-3: drug concept search ==
-- Search terms of a dispensable drug (searchtermtypecd: code type 1057); textsearch holds the
-- SearchableText form of textdisplay, alttextsearch its Metaphone key; medicalsupplyind 0/1.
CREATE TABLE galritix_dispensable_searchterm (
    medid INTEGER NOT NULL REFERENCES galritix_dispensabledrug (medid),
    searchtermtypecd INTEGER NOT NULL,
    textdisplay TEXT NOT NULL,
    textsearch TEXT NOT NULL,
    alttextsearch TEXT NOT NULL,
    medicalsupplyind INTEGER NOT NULL DEFAULT 0
);
